/*
 * Button whose press grants the player an extra air jump.
 */
using UnityEngine;
public class ExtraJumpButton : Button
{
    protected override void Action()
    {
        player.addDoubleJump();
    }
}
