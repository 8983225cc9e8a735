/*
 * Device kinds, the first part of a SimSportsDeviceIdentifier and DeviceChangedEventArgs.
 */
namespace QuavaVex.SimSportsDevices
{
    public enum SimDeviceType
    {
        Pedal,
        Wheelbase,
        SteeringWheel,
        Display,
        Handbrake,
        ButtonBox,
        GearShifter,
        MotionRig
    }
}
