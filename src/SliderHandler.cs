/*
 * Can turn a slider into a stepped control with evenly spaced pip markers. Start colors the fill
 * gradient from two named styles and, when pipCount is positive, spawns pips under pipHolder. Each
 * LateUpdate then works out the slider's fraction and snaps the slider to the center of the pip
 * segment it falls in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Michsky.UI.ModernUIPack;

public class SliderHandler : MonoBehaviour
{
    #region Fields

    #region Public Fields
    public Slider slider;
    public RectTransform sliderArea;
    public GameObject pipPrefab;
    /// <summary>
    /// GeneratePips overwrites this with 1 divided by the pip count, so an inspector value has no
    /// effect once pips exist.
    /// </summary>
    public float distanceBetweenPipsFactor;
    public List<GameObject> pips;
    public GameObject pipHolder;
    public UIGradient fillUiGradient;
    public ColorStyleNames fillUiGradientColorLeft;
    public ColorStyleNames fillUiGradientColorRight;
    public ColorStyleNames SliderColor;

    public int pipCount = 0;

    public int pipCurrentIndex;
    public float pipCalculatedIndex;

     public float SliderValue;
    #endregion

    #region Private Fields

    GameObject tempPip;
    float tempPipPositionX;
    Vector3 tempPipPosition;
    #endregion


    #endregion
    #region Public Methods

    void Start()
    {
        ApplyFillUIGradientColorStyle();
        if(pipCount > 0)
        {
        GeneratePips(pipCount);
        }
    }
    void LateUpdate()
    {
        UpdateSliderValue();
        CheckPipIndexBasedOnSliderValue();
    }

    void UpdateSliderValue()
    {
        // A fraction of maxValue, not of the min-to-max range: with maxValue 10 and value 4, this
        // gives 0.4.
        SliderValue = slider.value / slider.maxValue;
    }

    void ApplyFillUIGradientColorStyle()
    {
        // Only the first two color keys are recolored, left from one style and right from the
        // other; writing the array back is what applies them.
        var colorKeys = fillUiGradient.EffectGradient.colorKeys;
        colorKeys[0].color = ColorStyleUtil.instance.GetColorFromStyle(fillUiGradientColorLeft);
        colorKeys[1].color = ColorStyleUtil.instance.GetColorFromStyle(fillUiGradientColorRight);
        fillUiGradient.EffectGradient.colorKeys = colorKeys;
    }

    void GeneratePips(int amountOfPips)
    {
        DestroyPips();
        for (int i = 0; i < amountOfPips; i++)
        {
            tempPip = Instantiate(pipPrefab);
            distanceBetweenPipsFactor = 1f / amountOfPips;
            Debug.Log(distanceBetweenPipsFactor);
            // Each pip sits at the center of its equal share of the area's width: with width 300,
            // center x 500 and 3 pips, the start is 350, the half-step 50 and the step 100, giving
            // x values of 400, 500 and 600.
            var tempSliderAreaStart = (sliderArea.position.x) - (sliderArea.rect.width) / 2;
            var tempPipDistanceStart = (sliderArea.rect.width * distanceBetweenPipsFactor) / 2;
            var tempPipPos = (sliderArea.rect.width * distanceBetweenPipsFactor) * i;
            tempPipPositionX = tempSliderAreaStart + tempPipDistanceStart + tempPipPos;
            tempPipPosition.Set(tempPipPositionX, sliderArea.position.y, sliderArea.position.z);

            tempPip.GetComponent<RectTransform>().position = tempPipPosition;
            // Parenting happens after positioning and keeps the world position set above.
            tempPip.transform.SetParent(pipHolder.transform);
            pips.Add(tempPip);
        }
    }

    void DestroyPips()
    {
        foreach (var pip in pips)
        {
            Destroy(pip);
        }
    }

    public void OnSliderValueChanged()
    {
    }

    public float GetSliderValue()
    {
        return slider.value / slider.maxValue;
    }

    /// <summary>
    /// The slider value is written back every frame, so it can only rest at a segment center: with
    /// 4 pips, maxValue 1 and a value of 0.6, the index is 2 and the value becomes 0.625.
    /// </summary>
    public void CheckPipIndexBasedOnSliderValue()
    {
        if(pipCount <= 0){
            return;
        }
        
        pipCalculatedIndex = SliderValue * pipCount;
        pipCurrentIndex = (int)pipCalculatedIndex;

        // A value at the very top gives an index equal to pipCount, for example 1.0 × 4 = 4, which
        // is pulled back to the last segment, 3.
        if(pipCurrentIndex > (pipCount - 1))
        {
            pipCurrentIndex = pipCount - 1;
        }

        Debug.Log("calculated slider value: " + (slider.maxValue * (pipCurrentIndex + 0.5f) / pipCount));
        slider.value = slider.maxValue * (pipCurrentIndex + 0.5f) / pipCount;
    }
    #endregion



}
