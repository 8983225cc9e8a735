// Stand-in for the SwipeMenu asset's SwipeMenu.Menu: a row of items, one of them centred.
using System;
using UnityEngine;

namespace SwipeMenu
{
    public class Menu : MonoBehaviour
    {
        public static Menu instance;

        public MenuItem[] menuItems;
        public int startingMenuItem;
        private int centredIndex;

        private void Awake()
        {
            instance = this;
            centredIndex = startingMenuItem;
        }

        /// <summary>
        /// Moves the centre by amount items, within the first and last item.
        /// </summary>
        public void MoveLeftRightByAmount(int amount)
        {
            centredIndex = Math.Clamp(centredIndex + amount, 0, menuItems.Length - 1);
        }

        public bool MenuCentred(MenuItem item) => menuItems[centredIndex] == item;
    }
}
