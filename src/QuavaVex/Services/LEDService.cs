/*
 * Reads and sets the LED colour of one device. Both methods put the exchange on DAO.queue instead
 * of sending it at once. Inside the queued action they write device.RGB only when reply byte 0 is
 * Acknowledge; any other reply leaves device.RGB as it was and is not reported.
 */
namespace QuavaVex.Services
{
    using QuavaVex.Services.DAO;
    using QuavaVex.SimSportsDevices;
    using QuavaVex.Utils;

    public class LEDService
    {
        private readonly SafeFileHandleDAO DAO;
        private readonly SimSportsDevice device;

        public LEDService(SafeFileHandleDAO DAO, SimSportsDevice device)
        {
            this.DAO = DAO;
            this.device = device;
        }

        /// <summary>
        /// Reads red, green and blue from reply bytes 2-4 and sets them on the device as an opaque
        /// colour.
        /// </summary>
        public void GetRGB()
        {
            DAO.queue.Enqueue(() =>
            {
                var reply = DAO.SendDataWithReturn(LEDUtilPIC.CreateGetRGBBrightnessDataPackage(), 0);
                if (reply[0] == (int)CommunicationResult.Acknowledge)
                {
                    device.RGB = System.Drawing.Color.FromArgb(255, reply[2], reply[3], reply[4]);
                }
            });
        }

        public void SetRGB(System.Drawing.Color color)
        {
            DAO.queue.Enqueue(() =>
            {
                var reply = DAO.SendDataWithReturn(LEDUtilPIC.CreateSetRGBDataPackage(color), 0);
                if (reply[0] == (int)CommunicationResult.Acknowledge)
                {
                    // The requested colour is cached only after the device accepts it, so
                    // device.RGB stays the last accepted colour.
                    device.RGB = color;
                }
            });
        }
    }
}
