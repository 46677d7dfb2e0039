/*
 * One-shot laser that lowers the player's gravity.
 */
using UnityEngine;

public class LowGravityLaser : Laser
{

    protected override void Action()
    {
        player.setLowGravity();
    }
}
