/*
 * Device classes; the second part of a SimSportsDeviceIdentifier.
 */
namespace QuavaVex.SimSportsDevices
{
    public enum SimDeviceClass
    {
        Invicta,
        Forte
    }
}
