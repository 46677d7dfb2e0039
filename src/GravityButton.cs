/*
 * Button whose press turns the player's gravity upside down.
 */
using UnityEngine;
public class GravityButton : Button
{
    protected override void Action()
    {
        player.revertGravity();
    }
}
