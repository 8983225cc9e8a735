/*
 * Shifts the shared Menu instance one step left (-1) or right (+1) through MoveLeftRightByAmount.
 */
using UnityEngine;
using SwipeMenu;

public class MoveBetweenMenus : MonoBehaviour
{
    public void MoveLeft()
    {
        Menu.instance.MoveLeftRightByAmount(-1);
    }

    public void MoveRight()
    {
        Menu.instance.MoveLeftRightByAmount(1);
    }
}
