using Race_Hub_Scripts.SimSportsDevices.DataObjects;

namespace QuavaVex.SimSportsDevices
{
    public abstract partial class SimSportsDevice
    {
        private static string Name => "Sim Sports Device";

        /// <summary>
        /// The pedal's identifier, which the base statics report; each device class declares its own.
        /// </summary>
        private static SimSportsDeviceIdentifier DeviceIdentifier { get; } =
            new SimSportsDeviceIdentifier(SimDeviceType.Pedal, SimDeviceClass.Invicta, SimDeviceManufacturer.Calvelin);
    }
}
