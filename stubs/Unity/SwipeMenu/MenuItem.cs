// Stand-in for the SwipeMenu asset's SwipeMenu.MenuItem: one item of the menu.
using UnityEngine;

namespace SwipeMenu
{
    public class MenuItem : MonoBehaviour
    {
    }
}
