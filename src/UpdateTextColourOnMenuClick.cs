/*
 * Copies the material colour of the given menu item's Renderer onto the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;
using SwipeMenu;

public class UpdateTextColourOnMenuClick : MonoBehaviour {

    public Text text;

    public void UpdateColour (MenuItem item)
    {
        text.color = item.gameObject.GetComponent<Renderer>().material.color;
    }
}
