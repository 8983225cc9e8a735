namespace QuavaVex.SimSportsDevices.Devices
{
    /// <summary>
    /// In release order, so that a later feature version compares greater.
    /// </summary>
    public enum RaceLCDFeatureVersion
    {
        fv1_0,
        fv2_0,
        fv2_1,
        fv2_2,
        fv2_3
    }
}
