namespace QuavaVex.SimSportsDevices
{
    using System;

    /// <summary>
    /// A changed device property; pin is -1 when the property belongs to the whole device.
    /// </summary>
    public class DevicePropertyEventArgs : EventArgs
    {
        public readonly DevicePropertyEventType eventType;
        public readonly int pin;
        public readonly object value;

        public DevicePropertyEventArgs(DevicePropertyEventType eventType, int pin, object value)
        {
            this.eventType = eventType;
            this.pin = pin;
            this.value = value;
        }
    }
}
