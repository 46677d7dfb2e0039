/// <summary>
/// Button whose press starts the linked lava rising.
/// </summary>
public class LavaButton : Button
{
    protected override void Action()
    {
        lava.going_up = true;
    }
}
