using QuavaVex.SimSportsDevices;
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.Utils;
using UnityEngine;

/// <summary>
/// One point of a pin's response curve: a value entered for it is kept in the selected pedal's
/// settings, sent to the pedal and saved on it.
/// </summary>
public class ResponseCurveInputSlider : MonoBehaviour
{
    public PedalPin pedalPin;
    public int curveIndex;

    public void OnEndEdit(float value)
    {
        var pedal = PedalDeviceHolder.instance.selectedPedalInvicta;
        if (pedal == null)
        {
            return;
        }

        int output = (int)value;
        int input = curveIndex * 100 / (AnalogPin.RESPONSE_CURVE_POINTS - 1);
        pedal.AnalogSettings.AnalogPins[(int)pedalPin].responseCurve[curveIndex] = output;
        var package = AnalogUtilPIC.CreateSetResponseCurveValueDataPackage((int)pedalPin, curveIndex, output, input);
        var DAO = pedal.analogService.DAO;
        DAO.queue.Enqueue(() => DAO.SendDataWithReturn(package, 0));
        PedalDeviceHolder.instance.StartSaveCoroutine();
    }
}
