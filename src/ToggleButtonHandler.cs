/*
 * Mirrors a Toggle's state with two alternate graphics objects and fixed on and off labels. If no
 * toggle is assigned, Start uses the Toggle on the same object, then syncs the graphics to the
 * initial state. After that, SetButtonState is the path that changes both the graphics and the
 * toggle.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ToggleButtonHandler : MonoBehaviour
{
    public Toggle toggle;
    public Text textOn;
    public Text textOff;
    public string textOnString;
    public string textOffString;

    public GameObject toggleGraphicsOn;
    public GameObject toggleGraphicsOff;

    void Start()
    {
        if(toggle == null){
            toggle = gameObject.GetComponent<Toggle>();
        }
        CheckButtonState();
        
    }

    void Update()
    {

    }

    void CheckButtonState()
    {
        if (toggle.isOn)
        {
            SetButtonState(true);
        }
        else
        {
            SetButtonState(false);
        }

        textOn.text = textOnString;
        textOff.text = textOffString;
    }

    public void SetButtonState(bool state)
    {
        if (state)
        {
            UpdateToggleGraphicsOn();
        }
        else
        {
            UpdateToggleGraphicsOff();
        }

        // The toggle is written only when it disagrees, so the graphics and the toggle end up
        // matching in either case.
        if (toggle.isOn != state)
        {
            toggle.isOn = state;
        }
    }

    void UpdateToggleGraphicsOn()
    {
        toggleGraphicsOn.SetActive(true);
        toggleGraphicsOff.SetActive(false);
    }

    void UpdateToggleGraphicsOff()
    {
        toggleGraphicsOn.SetActive(false);
        toggleGraphicsOff.SetActive(true);
    }

}
