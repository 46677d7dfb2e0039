/// <summary>
/// One-shot laser that starts the linked lava rising.
/// </summary>
public class LavaLaser : Laser
{
    protected override void Action()
    {
        lava.going_up = true;
    }
}
