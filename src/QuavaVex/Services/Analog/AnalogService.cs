namespace QuavaVex.Services.Analog
{
    using System;
    using System.Text;

    using QuavaVex.Services.DAO;
    using QuavaVex.SimSportsDevices;
    using QuavaVex.SimSportsDevices.DataObjects;
    using QuavaVex.Utils;

    /// <summary>
    /// Analog commands of a device. Replies carry the CommunicationResult in byte 0 and their data
    /// from byte 2.
    /// </summary>
    public class AnalogService
    {
        public SafeFileHandleDAO DAO;
        public AnalogSettings deviceAnalogSettings;
        public ProcessorType processorType;

        public AnalogService(SafeFileHandleDAO DAO, AnalogSettings analogSettings, ProcessorType processorType)
        {
            this.DAO = DAO;
            this.deviceAnalogSettings = analogSettings;
            this.processorType = processorType;
        }

        /// <summary>
        /// A direct send: byte 2 of the reply is the processor type and the firmware string follows
        /// from byte 3, ended by a zero byte.
        /// </summary>
        public (string, byte) GetFirmwareVersion()
        {
            var reply = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetFirmwareVersionDataPackage(), 0);
            var end = Array.IndexOf(reply, (byte)0, 3);
            return (Encoding.ASCII.GetString(reply, 3, (end < 0 ? reply.Length : end) - 3), reply[2]);
        }

        /// <summary>
        /// The reply holds calibration max, calibration min, deadzone max and deadzone min, each
        /// big-endian from byte 2, then the response curve flag.
        /// </summary>
        public void GetCalibrationsAndDeadzones(int pin, bool queued)
        {
            Send(AnalogUtilPIC.CreateGetCalibrationsAndDeadzonesDataPackage(pin), queued, reply =>
            {
                var analogPin = deviceAnalogSettings.AnalogPins[pin];
                analogPin.calibrationMax = (reply[2] << 8) | reply[3];
                analogPin.calibrationMin = (reply[4] << 8) | reply[5];
                analogPin.deadzoneMax = (reply[6] << 8) | reply[7];
                analogPin.deadzoneMin = (reply[8] << 8) | reply[9];
                analogPin.responseCurveActive = reply[10] != 0;
            });
        }

        /// <summary>
        /// The reply holds the outputs of the six curve points in bytes 2-7.
        /// </summary>
        public void GetResponseCurve(int pin, bool queued)
        {
            Send(AnalogUtilPIC.CreateGetResponseCurveValuesDataPackage(pin), queued, reply =>
            {
                Array.Copy(reply, 2, deviceAnalogSettings.AnalogPins[pin].responseCurve, 0, AnalogPin.RESPONSE_CURVE_POINTS);
            });
        }

        public void SetBootLoaderMode()
        {
            Send(AnalogUtilPIC.CreateSetBootLoaderModeDataPackage(), true, reply => { });
        }

        private void Send(byte[] package, bool queued, Action<byte[]> onAcknowledge)
        {
            Action send = () =>
            {
                var reply = DAO.SendDataWithReturn(package, 0);
                if (reply[0] == (int)CommunicationResult.Acknowledge)
                {
                    onAcknowledge(reply);
                }
                else
                {
                    ErrorInformer.AddErrorMessage("Command 0x" + package[2].ToString("X2") + " was refused by the device");
                }
            };

            if (queued)
            {
                DAO.queue.Enqueue(send);
            }
            else
            {
                send();
            }
        }
    }
}
