namespace QuavaVex.SimSportsDevices.DataObjects
{
    /// <summary>
    /// Calibration, deadzone and response curve of one pin. The curve has six points whose inputs
    /// are spread evenly over 0..100; responseCurve holds their outputs.
    /// </summary>
    public class AnalogPin
    {
        public const int RESPONSE_CURVE_POINTS = 6;

        public int calibrationMax;
        public int calibrationMin;
        public int deadzoneMax;
        public int deadzoneMin;
        public int[] responseCurve = new int[RESPONSE_CURVE_POINTS];
        public bool responseCurveActive;
    }
}
