/*
 * Type, class and manufacturer of a device, set once by the constructor into readonly fields. No
 * equality is defined, so two identifiers with the same three values still compare unequal.
 */
namespace Race_Hub_Scripts.SimSportsDevices.DataObjects
{
    using QuavaVex.SimSportsDevices;

    public class SimSportsDeviceIdentifier
    {
        public readonly SimDeviceType deviceType;
        public readonly SimDeviceClass deviceClass;
        public readonly SimDeviceManufacturer deviceManufacturer;

        public SimSportsDeviceIdentifier(SimDeviceType deviceType, SimDeviceClass deviceClass, SimDeviceManufacturer deviceManufacturer)
        {
            this.deviceType = deviceType;
            this.deviceClass = deviceClass;
            this.deviceManufacturer = deviceManufacturer;
        }
    }
}
