/*
 * Validates a slider that drives one y point of a six-point line chart, so that the edited value
 * cannot cross its neighbours. Start finds the chart by name, collects the sibling sliders and
 * hooks drag and pointer events, while onValueChanged records the latest value in inputFloat. On
 * press or drag, the chart's current y values are read and validateSliderInput moves neighbouring
 * points, updating both their sliders and chart entries. The chart point at xAxis is then set. A
 * popup on the handle shows the whole-number value while the pointer is down.
 */
using System;
using AwesomeCharts;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SliderPointYaxisValidater : MonoBehaviour
{
    [Range(0, 2)]
    public int Preset;
    public Slider[] sliders;
    public GameObject LineChartObject;
    public string LineChartObjectName;
    private Slider SliderObject;
    LineChart TheLineChart;
    /// <summary>
    /// Chart x index of the edited point; validateSliderInput has branches only for 1 to 5.
    /// </summary>
    public float xAxis;
    LineDataSet chartDataSet;
    public GameObject handle;
    public GameObject Popup;
    private Text Popuptext;
    private bool UIreset = false;

    void Start()
    {
        LineChartObject = GameObject.Find(LineChartObjectName);
        TheLineChart = LineChartObject.GetComponent<LineChart>();
        SliderObject = GetComponent<Slider>();
        // This array includes this slider itself. validateSliderInput indexes it by x position, so
        // the sibling order must match x = 0 to 5.
        sliders = transform.parent.GetComponentsInChildren<Slider>();
        SliderObject.onValueChanged.AddListener(delegate { LockInput(SliderObject); }); //keypress input

        gameObject.AddComponent<EventTrigger>();
        eventhandler = GetComponent<EventTrigger>();
        AddEventTriggerListener(eventhandler, EventTriggerType.EndDrag, OnEndDrag); // onupdate section on release
        AddEventTriggerListener(eventhandler, EventTriggerType.Drag, OnDrag);       // on value changed when mouse drag

        AddEventTriggerListener(eventhandler, EventTriggerType.PointerDown, OnMouseDown); // Show POPUP
        AddEventTriggerListener(eventhandler, EventTriggerType.PointerUp, OnMouseUp);     // On mouseup disable Popup

        // Expects the handle as the first child of the slider's third child, and the popup as the
        // handle's first child.
        GameObject fillArea = SliderObject.transform.GetChild(2).gameObject;
        handle = fillArea.transform.GetChild(0).gameObject;
        Popup = handle.transform.GetChild(0).gameObject; // active gets toggled when mouse clicked
        selectedSliderInput = SliderObject;
        Popuptext = Popup.GetComponentInChildren<Text>();
    }
    private EventTrigger eventhandler;
    /// <summary>
    /// Appends a new entry for eventType, wrapping the Action in a UnityAction; calling it twice
    /// for one type adds two entries.
    /// </summary>
    public static void AddEventTriggerListener(UnityEngine.EventSystems.EventTrigger trigger, EventTriggerType eventType, System.Action<BaseEventData> callback)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(new UnityEngine.Events.UnityAction<BaseEventData>(callback.Invoke));
        trigger.triggers.Add(entry);
    }
    void OnMouseDown(BaseEventData eventData)
    {
        // Shows the slider value rounded down, for example 42.7 becomes 42.
        Popuptext.text = Mathf.Floor(selectedSliderInput.value).ToString();
        HandleMouseInteraction();
    }
    void OnMouseUp(BaseEventData eventData)
    {
        Popup.gameObject.SetActive(false);
    }
    void OnEndDrag(BaseEventData eventData)
    {
        Popup.gameObject.SetActive(false);
    }
    void OnDrag(BaseEventData eventData)
    {
        HandleMouseInteraction();
    }

    float inputFloat = 0;
    private Slider selectedSliderInput = null;

    private void HandleMouseInteraction()
    {
        Popup.gameObject.SetActive(true);

        // Always reads the first data set, so the edited line must be DataSets[0].
        chartDataSet = TheLineChart.GetChartData().DataSets[0];
        // Reads exactly six y values, so that data set needs at least six entries, for x = 0 to 5.
        float[] chartValues = new float[6];
        for (int i = 0; i < chartValues.Length; i++)
        {
            chartValues[i] = chartDataSet.GetEntryAt(i).Value;
        }
        // A value of 0 is treated as not yet set and is replaced by the slider's current value.
        if (inputFloat == 0)
        {
            inputFloat = selectedSliderInput.value;
        }
        editLineChart(chartValues);
    }

    private void LockInput(Slider slider)
    {
        inputFloat = slider.value;
    }

    void editLineChart(float[] chartValues){
        Popuptext.text = Mathf.Floor(inputFloat).ToString();
        // Neighbours are corrected first, then the edited point takes the slider value, which the
        // x=5 branch may have capped at 100.
        validateSliderInput(inputFloat, chartValues, xAxis);
        TheLineChart.editYpoints(new Vector2(xAxis, selectedSliderInput.value));
    }

    /// <summary>
    /// neighbourValues holds the values to compare against. For x=3 that is [y1, y2, y4, y5].
    /// sliderPoints[0] is the point itself, [1] its right neighbour and [2] its left one, except at
    /// x=5.
    /// </summary>
    void validateSliderInput(float inputVal, float[] chartValues, float xPosition)
    {
        float[] neighbourValues = new float[4];
        float[] sliderPoints = new float[4];
        if (xPosition == 1f)
        {
            sliderPoints[0] = 1f;
            sliderPoints[1] = 2f;
            sliderPoints[2] = 0f;
            neighbourValues[0] = chartValues[0];
            neighbourValues[1] = chartValues[2];
            neighbourValues[2] = chartValues[3];
        }
        if (xPosition == 2f)
        {
            sliderPoints[0] = 2f;
            sliderPoints[1] = 3f;
            sliderPoints[2] = 1f;
            neighbourValues[0] = chartValues[1];
            neighbourValues[1] = chartValues[3];
            neighbourValues[2] = chartValues[4];
        }
        if (xPosition == 3f)
        {
            sliderPoints[0] = 3f;
            sliderPoints[1] = 4f;
            sliderPoints[2] = 2f;
            neighbourValues[0] = chartValues[1];
            neighbourValues[1] = chartValues[2];
            neighbourValues[2] = chartValues[4];
            neighbourValues[3] = chartValues[5];
        }
        if (xPosition == 4f)
        {
            sliderPoints[0] = 4f;
            sliderPoints[1] = 5f;
            sliderPoints[2] = 3f;
            neighbourValues[0] = chartValues[2];
            neighbourValues[1] = chartValues[3];
            neighbourValues[2] = chartValues[5];
        }
        if (xPosition == 5f)
        {
            sliderPoints[0] = 4f;
            sliderPoints[1] = 5f;
            sliderPoints[2] = 2f;
            neighbourValues[0] = chartValues[3];
            neighbourValues[1] = chartValues[4];
            neighbourValues[2] = 100f;
        }

        // Example with y = [0, 20, 40, 60, 80, 100] and x=2: input 70 passes y3=60 but not y4=80,
        // so point 3 becomes 70. Input 90 passes y4, so points 2 and 3 both become 80 and the
        // method returns.
        if (xPosition == 1f | xPosition == 2f) {
            if (inputVal >= neighbourValues[1]){
                if (inputVal >= neighbourValues[2])
                {
                    setMultiValue(neighbourValues[2], (int)sliderPoints[0], (int)sliderPoints[1]);
                    return;
                }
                else
                    setSingleValue(inputVal, (int)sliderPoints[1]);
            }
            else if (inputVal <= neighbourValues[0]){
                // At x=1 the left neighbour is the first point, which is set to 0 instead of
                // following the input; at x=2 it follows the input.
                setSingleValue(xPosition == 1f ? 0f : inputVal, (int)sliderPoints[2]);
            }
        }
        // x=3 checks two points deep on both sides. Above y5, points 3 and 4 take y5; below y1,
        // points 2 and 3 take y1.
        if (xPosition == 3f)
        {
            if (inputVal >= neighbourValues[2])
            {
                if (inputVal >= neighbourValues[3])
                {
                    setMultiValue(neighbourValues[3], (int)sliderPoints[0], (int)sliderPoints[1]);
                    return;
                }
                else setSingleValue(inputVal, (int)sliderPoints[1]);
            }
            else if (inputVal <= neighbourValues[1])
                if (inputVal <= neighbourValues[0])
                {
                    setMultiValue(neighbourValues[0], (int)sliderPoints[2], (int)sliderPoints[0]);
                    return;
                }
                else setSingleValue(inputVal, (int)sliderPoints[2]);
        }
        if (xPosition == 4f)
        {
            // x=4 has no point two steps to the right, so point 5 follows the input up to a cap of
            // 100.
            if (inputVal >= neighbourValues[2] && inputVal >= 100f)
            {
                setSingleValue(100f, (int)sliderPoints[1]);
            }
            else if (inputVal >= neighbourValues[2] && inputVal <= 100f)
            {
                setSingleValue(inputVal, (int)sliderPoints[1]);
            }
            else if (inputVal <= neighbourValues[1])
                if (inputVal <= neighbourValues[0])
                {
                    setMultiValue(neighbourValues[0], (int)sliderPoints[2], (int)sliderPoints[0]);
                    return;
                }
                else setSingleValue(inputVal, (int)sliderPoints[2]);
        }
        if (xPosition == 5f)
        {
            // At x=5 the edited slider itself is capped at 100, and inputVal follows so that the
            // final notification reports 100.
            if (inputVal >= 100f)
            {
                selectedSliderInput.value = 100f;
                inputVal = 100f; 
            }
            else if (inputVal <= neighbourValues[1])
                if (inputVal <= neighbourValues[0])
                {
                    setMultiValue(neighbourValues[0], (int)sliderPoints[0], (int)sliderPoints[1]);
                    return;
                }
                else setSingleValue(inputVal, (int)sliderPoints[0]);

        }
        // The edited point's own slider is notified last; the early returns after setMultiValue
        // skip this step.
        sliders[(int)xPosition].GetComponent<ResponseCurveInputSlider>().OnEndEdit(inputVal);
    }

    void setSingleValue(float value, int atPoint)
    {
        // Skips unchanged points, so no repeated OnEndEdit is sent.
        if (sliders[atPoint].value == value){
            return;
        }
        sliders[atPoint].GetComponent<ResponseCurveInputSlider>().OnEndEdit(value);
            
        // Assigning .value raises that slider's onValueChanged. The chart entry is written
        // directly, so the next read in HandleMouseInteraction sees it.
        sliders[atPoint].value = value;
        chartDataSet.GetEntryAt(atPoint).Value = value;
    }

    /// <summary>
    /// Gives two points one value and also shows it in the popup; unlike setSingleValue, it does
    /// not skip unchanged points.
    /// </summary>
    void setMultiValue(float value, int atPoint1, int atPoint2){
        sliders[atPoint1].GetComponent<ResponseCurveInputSlider>().OnEndEdit(value);
        sliders[atPoint2].GetComponent<ResponseCurveInputSlider>().OnEndEdit(value);
        Popuptext.text = Mathf.Floor(value).ToString();
        sliders[atPoint1].value = value;
        chartDataSet.GetEntryAt(atPoint1).Value = value;

        sliders[atPoint2].value = value;
        chartDataSet.GetEntryAt(atPoint2).Value = value;
    }

}
