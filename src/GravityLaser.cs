/*
 * One-shot laser that turns the player's gravity upside down.
 */
using UnityEngine;

public class GravityLaser : Laser
{

    protected override void Action()
    {
        player.revertGravity();
    }
}
