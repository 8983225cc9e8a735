namespace QuavaVex.SimSportsDevices
{
    /// <summary>
    /// Marks the device classes that GlobalDeviceManager finds in the loaded assemblies.
    /// </summary>
    public interface ISimSportsDevice
    {
    }
}
