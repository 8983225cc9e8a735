namespace QuavaVex.Services
{
    /// <summary>
    /// Byte 0 of every device reply.
    /// </summary>
    public enum CommunicationResult
    {
        Acknowledge = 0x06,
        NotAcknowledge = 0x15
    }
}
