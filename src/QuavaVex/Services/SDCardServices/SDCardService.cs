namespace QuavaVex.Services.SDCardServices
{
    using System;
    using System.Text;

    using QuavaVex.Services.DAO;

    /// <summary>
    /// Commands of the display's SD card controller: 0x02, 0x50 and the command byte.
    /// </summary>
    public class SDCardService
    {
        private readonly SafeFileHandleDAO DAO;

        public SDCardService(SafeFileHandleDAO DAO)
        {
            this.DAO = DAO;
        }

        /// <summary>
        /// The firmware string follows from reply byte 2, ended by a zero byte.
        /// </summary>
        public string GetFirmwareVersion()
        {
            var reply = DAO.SendDataWithReturn(CreateCommandPackage(0x01), 0);
            var end = Array.IndexOf(reply, (byte)0, 2);
            return Encoding.ASCII.GetString(reply, 2, (end < 0 ? reply.Length : end) - 2);
        }

        public bool SetBootLoaderMode()
        {
            return DAO.SendDataWithReturn(CreateCommandPackage(0x02), 0)[0] == (int)CommunicationResult.Acknowledge;
        }

        private static byte[] CreateCommandPackage(byte command)
        {
            var package = new byte[64];
            package[0] = 0x02;
            package[1] = 0x50;
            package[2] = command;
            return package;
        }
    }
}
