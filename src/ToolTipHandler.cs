/*
 * Drives the single tooltip object: its text comes from a localized string's change event, and its
 * placement from a pivot plus a screen position. Each pivot helper resets the position to zero, so
 * callers set the pivot first and the position after, as the instantiator does. Start subscribes
 * to whatever string is assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class ToolTipHandler : MonoBehaviour
{
    public RectTransform toolTipRectTransform;
    public LocalizedString toolTipLocalizedString;
    public Text toolTipText;

    public void SetToolTipString(LocalizedString LocalizedString)
    {
        // Only swaps the reference; callers remove the old subscription before and add the new one
        // after, or updates keep coming from the previous string.
        toolTipLocalizedString = LocalizedString;
    }

    void Start()
    {
        ToolTipLocalizationEventAdd();
    }

    #region LocalizationEvents

    public void ToolTipLocalizationEventAdd()
    {
        // Adding a StringChanged handler makes the localized string deliver its current text to
        // that handler, so the text updates without being set directly.
        toolTipLocalizedString.StringChanged += UpdateToolTipString;
    }
    public void ToolTipLocalizationEventRemove()
    {
        toolTipLocalizedString.StringChanged -= UpdateToolTipString;
    }

    public void UpdateToolTipString(string s)
    {
        toolTipText.text = s;
    }

    #endregion
    
    public void SetToolTipPosition(Vector3 UiPosition)
    {
        // The z component is forced to 0, so only the screen x and y are used.
        toolTipRectTransform.position = new Vector3(UiPosition.x, UiPosition.y, 0);
    }

    public void SetToolTipPivot(Vector2 pivot)
    {
        toolTipRectTransform.pivot = pivot;
        // Because the position is reset here, SetToolTipPosition must come after any pivot change.
        toolTipRectTransform.position = Vector3.zero;
    }

    public void SetToolTipPivotLeftTop()
    {
        SetToolTipPivot(new Vector2(0f, 1f));
    }



    public void SetToolTipPivotLeftBottom()
    {
        SetToolTipPivot(new Vector2(0f, 0f));
    }

    public void SetToolTipPivotRightTop()
    {
        SetToolTipPivot(new Vector2(1f, 1f));
    }

    public void SetToolTipPivotRightBottom()
    {
        SetToolTipPivot(new Vector2(1f, 0f));
    }

    public void SetToolTipPivotCenterBottom()
    {
        SetToolTipPivot(new Vector2(0.5f, 0f));
    }


    public void SetToolTipPivotCenterTop()
    {
        SetToolTipPivot(new Vector2(0.5f, 1f));
    }

}
