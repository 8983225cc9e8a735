// Stand-in for the colour picker asset's ColorPicker: it holds the colour the user picked.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
    public Color pickedColor = Color.white;
}
