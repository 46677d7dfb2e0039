/*
 * Button whose press lowers the player's gravity.
 */
using UnityEngine;

public class LowGravityButton : Button
{

    protected override void Action()
    {
        player.setLowGravity();
    }

}
