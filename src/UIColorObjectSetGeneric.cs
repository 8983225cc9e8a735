/*
 * Reapplies the assigned color object's colors every time the component is enabled.
 */
using UnityEngine;
using Michsky.UI.ModernUIPack;
using UnityEngine.UI;

public class UIColorObjectSetGeneric : MonoBehaviour
{
    public ColorObject colorObject;

    void OnEnable()
    {
        colorObject.SetColors();
    }
}
