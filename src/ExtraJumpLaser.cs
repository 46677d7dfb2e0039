/*
 * One-shot laser that grants the player an extra air jump.
 */
using UnityEngine;

public class ExtraJumpLaser : Laser
{

    protected override void Action()
    {
        player.addDoubleJump();
    }
}
