/*
 * Manufacturers; the third part of a SimSportsDeviceIdentifier.
 */
namespace QuavaVex.SimSportsDevices
{
    public enum SimDeviceManufacturer
    {
        Calvelin,
        Tellaza
    }
}
