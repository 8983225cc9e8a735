/*
 * Applies the assigned color object's colors once, when the component starts.
 */
using UnityEngine;
using Michsky.UI.ModernUIPack;
using UnityEngine.UI;

public class BackgroundWithBorders : MonoBehaviour
{
    public ColorObject colorObject;

    void Start()
    {
        colorObject.SetColors();
    }
}
