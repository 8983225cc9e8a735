namespace QuavaVex.SimSportsDevices.DataObjects
{
    using QuavaVex.SimSportsDevices.Devices.Pedals;

    /// <summary>
    /// The analog settings of a pedal, one AnalogPin a pin, as read from the device.
    /// </summary>
    public class AnalogSettings
    {
        public AnalogPin[] AnalogPins;
        public SimSportsPedal pedal;

        public AnalogSettings(int pinCount, SimSportsPedal pedal)
        {
            this.pedal = pedal;
            AnalogPins = new AnalogPin[pinCount];
            for (int i = 0; i < pinCount; i++)
            {
                AnalogPins[i] = new AnalogPin();
            }
        }
    }
}
