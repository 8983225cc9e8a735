/*
 * Pin numbers, cast to int to index AnalogPins and back.
 */
namespace QuavaVex.SimSportsDevices
{
    public enum PedalPin
    {
        Throttle = 0,
        Brake = 1,
        Clutch = 2
    }
}
