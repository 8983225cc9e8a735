namespace Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects
{
    /// <summary>
    /// One pin's input at each stage of the device's processing.
    /// </summary>
    public class PedalInputHolder
    {
        public int raw;
        public int calibrated;
        public int deadzone;
        public int responseCurve;
        public int linearized;
    }
}
