/*
 * Shows the shared tooltip after the pointer has rested over this element for timeToShowToolTip
 * seconds. Pointer enter starts timing, and each LateUpdate adds frame time until the threshold is
 * reached. The handler then gets this element's localized string and places it above or below the
 * cursor. Any mouse movement or held left button resets the timer and hides the tooltip, and
 * pointer exit stops timing and hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.UI;

public class ToolTipInstantiator : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler

{
    public RectTransform toolTipInstantiatorRect;
    public Image toolTipInstantiatorImage;
    public LocalizedString toolTipLocalizedString;
    public float timeToShowToolTip = 1f;
    public float timeToShowToolTipCurrent = 0f;
    public bool mouseOver = false;
    Vector3 mousePositionOnToolTipEnable;
    /// <summary>
    /// Last frame's mouse position, compared each frame to detect movement; it starts at zero, so
    /// the first frame over the element usually counts as movement.
    /// </summary>
    Vector3 mousePositionLast;
    public float cursorHeight = 0;
    public Vector3 toolTipOffset = new Vector3(0,4,0);
    public bool SetToolTipBelowCursor = false;
    public ToolTipBehavior toolTipBehavior;


    void Start()
    {
        // Alpha 0 makes the image invisible while it still acts as the hover area for pointer
        // events.
        toolTipInstantiatorImage.color = new Color(toolTipInstantiatorImage.color.r,toolTipInstantiatorImage.color.g,toolTipInstantiatorImage.color.b,0);
    }
    void LateUpdate()
    {
        if (mouseOver)
        {
            // Counting runs before the movement check, so on a frame where the mouse moves, a
            // tooltip the count has just shown is hidden again at once.
            CountTimeToShowToolTip();
            CheckMouseMovement();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        EnableMouseOver();

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        DisableMouseOver();
    }

    /// <summary>
    /// Resets the timer without hiding a tooltip that is already shown.
    /// </summary>
    public void OnPointerMoveCheck()
    {
        Debug.Log("Hej");
        timeToShowToolTipCurrent = 0;
    }

    void DisableMouseOver()
    {
        mouseOver = false;
        timeToShowToolTipCurrent = 0;
        HideToolTip();
    }
    void EnableMouseOver()
    {
        mouseOver = true;

    }
    void CheckMouseMovement()
    {
        // Only the Default behavior checks movement; ShowToolTip also handles only Default, so
        // other values show nothing.
        if (toolTipBehavior == ToolTipBehavior.Default)
        {
            CheckMouseMovementDefault();
        }
    }
    void CheckMouseMovementDefault()
    {
        if (mousePositionLast != Input.mousePosition)
        {
            timeToShowToolTipCurrent = 0;
            if (ToolTipHolder.GetToolTipInstance().activeSelf)
            {
                ToolTipHolder.GetToolTipInstance().SetActive(false);
            }
        }

        // Holding the left button keeps the timer at zero, so no tooltip appears while dragging.
        if(Input.GetMouseButton(0)){
            timeToShowToolTipCurrent = 0;
                ToolTipHolder.GetToolTipInstance().SetActive(false);
        }
        mousePositionLast = Input.mousePosition;
    }
    void CountTimeToShowToolTip()
    {

        // With the default 1 second at 60 frames per second, about 60 frames pass before the
        // tooltip shows; the timer then stays at or above the threshold, and the activeSelf check
        // keeps it from being shown again every frame.
        if (timeToShowToolTipCurrent < timeToShowToolTip)
        {
            timeToShowToolTipCurrent += Time.deltaTime;
        }
        else
        {
            if (!ToolTipHolder.GetToolTipInstance().activeSelf)
            {
                ShowToolTip();
                mousePositionOnToolTipEnable = Input.mousePosition;
            }
        }
    }

    void SetToolTipOffset(Vector3 offset)
    {
            toolTipOffset = offset;
    }

    void ShowToolTip()
    {
        if (toolTipBehavior == ToolTipBehavior.Default)
        {
            ShowToolTipDefault();
        }

    }

    void ShowToolTipDefault()
    {
        // These guards return early when called before ToolTipHolder has run Start, which leaves
        // the tooltip hidden.
        if (ToolTipHolder.GetToolTipInstance() == null)
        {
            Debug.LogWarning("ToolTip instance doesn't exist! Are you doing this before Start or something?");
            return;
        }
        if (ToolTipHolder.GetToolTipHandler() == null)
        {
            Debug.LogWarning("ToolTip handler doesn't exist! Are you doing this before Start or something?");
            return;
        }
        // Each show moves the handler's subscription from its previous string to this one, and the
        // text arrives through the localization event rather than being set directly.
        ToolTipHolder.GetToolTipHandler().ToolTipLocalizationEventRemove();
        ToolTipHolder.GetToolTipHandler().SetToolTipString(toolTipLocalizedString);
        ToolTipHolder.GetToolTipHandler().ToolTipLocalizationEventAdd();

        if (SetToolTipBelowCursor)
        {

            // Below the cursor, the y offset is negated and the cursor height subtracted: with the
            // default offset of 4 and a cursorHeight of 20, the top-center pivot lands 24 units
            // under the mouse.
            var tempToolTipOffset = toolTipOffset;
            tempToolTipOffset.Set(tempToolTipOffset.x,-tempToolTipOffset.y - cursorHeight,tempToolTipOffset.z);
            ToolTipHolder.GetToolTipHandler().SetToolTipPivotCenterTop();
            ToolTipHolder.GetToolTipHandler().SetToolTipPosition(Input.mousePosition + tempToolTipOffset);
        }
        else
        {
            // Above the cursor, the bottom-center pivot sits at the mouse plus the offset, 4 units
            // up by default.
            ToolTipHolder.GetToolTipHandler().SetToolTipPivotCenterBottom();
            ToolTipHolder.GetToolTipHandler().SetToolTipPosition(Input.mousePosition + toolTipOffset);
            
        }
        ToolTipHolder.GetToolTipInstance().SetActive(true);
    }

    void HideToolTip()
    {
        ToolTipHolder.GetToolTipInstance().SetActive(false);
    }
}
