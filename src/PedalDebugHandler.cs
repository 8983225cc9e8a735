using System.Linq;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;
using QuavaVex.SimSportsDevices;
using UnityEngine;

/// <summary>
/// Writes every pedal property event to the debug output in readable words.
/// </summary>
public static class PedalDebugHandler
{
    public static void DecipherEvent(DevicePropertyEventArgs e)
    {
        string pin = e.pin < 0 ? "the device" : ((PedalPin)e.pin).ToString();
        object value = e.value is PedalInputHolder[] inputs
            ? string.Join(", ", inputs.Select((input, i) => (PedalPin)i + " linearized " + input.linearized))
            : e.value;
        Debug.Log("Pedal event: " + e.eventType + " of " + pin + " is now " + value);
    }
}
