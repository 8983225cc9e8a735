/*
 * Unknown is 0, so it is the default of an unset value.
 */
namespace QuavaVex.Services.SoftwareUpdate
{
    public enum UpdateState
    {
        Unknown,
        OutDated,
        Official,
        Beta
    }
}
