/*
 * Processor kinds; explicit values 0 and 1 fix their numbering.
 */
namespace QuavaVex.SimSportsDevices
{
    public enum ProcessorType
    {
        PIC = 0,
        STM = 1
    }
}
