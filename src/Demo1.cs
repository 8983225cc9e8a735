/*
 * Every frame, tints this object's Image with the picker's colour and writes its R, G and B
 * channels, scaled from 0–1 to 0–255, into a child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Demo1 : MonoBehaviour
{
    public ColorPicker cPicker;

    void Update ()
    {
        GetComponent<Image>().color = cPicker.pickedColor;
        GetComponentInChildren<Text>().text = "R " + ((cPicker.pickedColor.r*255).ToString())
            + "\nG " + (cPicker.pickedColor.g*255).ToString() + "\nB " + (cPicker.pickedColor.b*255).ToString();
    }
}
