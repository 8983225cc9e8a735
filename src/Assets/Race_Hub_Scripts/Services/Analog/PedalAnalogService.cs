/*
 * Reads live analog values, flash memory and the clutch connection state of a pedal device through
 * a shared SafeFileHandleDAO, and writes each result back onto the SimSportsPedal given to the
 * constructor. GetAnalogInputs sends its request at once, but only when the DAO is idle, and
 * returns null otherwise. ReadFlash and GetPeripheralConnectionState send nothing themselves: they
 * wrap their requests in actions on DAO.queue, which run when that queue is processed. The results
 * reach the pedal through SetAnalogInputs, flashContents and ClutchConnected.
 */
namespace Assets.Race_Hub_Scripts.Services.Analog
{
    using System;
    using System.Collections.Generic;
    using QuavaVex.Services;
    using QuavaVex.Services.Analog;

    using QuavaVex.Services.DAO;
    using QuavaVex.Services.USBHandler;
    using QuavaVex.SimSportsDevices.DataObjects;
    using QuavaVex.SimSportsDevices.Devices.Pedals;
    using QuavaVex.Utils;
    using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;

    public class PedalAnalogService : AnalogService
    {
        /// <summary>
        /// Target for every result this service reads; its ProcessorType is also handed to the base
        /// constructor.
        /// </summary>
        public SimSportsPedal pedal;

        /// <summary>
        /// pedal.ProcessorType is read before the body runs, so a null pedal throws a
        /// NullReferenceException here.
        /// </summary>
        public PedalAnalogService(SafeFileHandleDAO DAO, AnalogSettings analogSettings, SimSportsPedal pedal)
            : base(DAO, analogSettings, pedal.ProcessorType)
        {
            this.pedal = pedal;
        }

        public PedalInputHolder[] GetAnalogInputs()
        {
            // Gives up instead of waiting when queued work is pending or another send is in
            // progress, so callers must treat null as "not read this time".
            if (DAO.queue.Count > 0 || DAO.isSendingFromQueue || DAO.isSendingDirect)
            {
                return null;
            }
            else
            {
                // Raising the flag makes other callers that test the same condition back off until
                // the reply has come back and the flag is cleared.
                DAO.isSendingDirect = true;
                var returnPackage = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetAnalogInputsDataPackage(), 0);
                DAO.isSendingDirect = false;

                // Entries at or beyond deviceAnalogSettings.AnalogPins.Length stay null, because
                // the loop below fills only that many.
                PedalInputHolder[] PedalInputHolders = new PedalInputHolder[pedal.NUMBER_OF_ANALOG_PINS];

                for (int i = 0; i < this.deviceAnalogSettings.AnalogPins.Length; i++)
                {
                    PedalInputHolders[i] = new PedalInputHolder();
                    // Each value is a big-endian 16-bit pair; the five quantities sit in blocks of
                    // six bytes starting at offsets 2, 8, 14, 20 and 26, one pair per pin.
                    // Example: for pin 1 the raw value uses bytes 4 and 5, so 0x03 and 0xE8 give
                    // 0x03 << 8 | 0xE8 = 1000.
                    PedalInputHolders[i].raw = (returnPackage[2 + i * 2] << 8) | (returnPackage[3 + i * 2] & 0xff);
                    PedalInputHolders[i].calibrated = (returnPackage[8 + i * 2] << 8) | (returnPackage[9 + i * 2] & 0xff);
                    PedalInputHolders[i].deadzone = (returnPackage[14 + i * 2] << 8) | (returnPackage[15 + i * 2] & 0xff);
                    PedalInputHolders[i].responseCurve = (returnPackage[20 + i * 2] << 8) | (returnPackage[21 + i * 2] & 0xff);
                    PedalInputHolders[i].linearized = (returnPackage[26 + i * 2] << 8) | (returnPackage[27 + i * 2] & 0xff);
                }

                // The pedal is updated before the array is returned, so it holds the same holders
                // the caller gets.
                this.pedal.SetAnalogInputs(PedalInputHolders);
                return PedalInputHolders;
            }
        }

        public void ReadFlash(int startAddress, int endAddress)
        {
            // Runs later, when the DAO processes its queue; flashContents is replaced only after
            // every address has been read.
            Action sendFlashHandleQueue = () =>
            {
                var result = new List<byte>();
                // One round trip per address; endAddress is exclusive, and an empty or inverted
                // range stores an empty list.
                for (var i = startAddress; i < endAddress; i++)
                {
                    byte lsb = (byte)(i & 0xff);
                    // The address goes out high byte first at offsets 3 and 4, and only its low 16
                    // bits are sent. Example: 0x1234 is sent as 0x12 then 0x34.
                    byte msb = (byte)((i >> 8) & 0xff);

                    var byteArray = new byte[64];
                    byteArray[0] = 0x02;
                    byteArray[1] = 0x00;
                    byteArray[2] = 0x01;
                    byteArray[3] = msb;
                    byteArray[4] = lsb;

                    byte[] returnPackage = DAO.SendDataWithReturn(byteArray, 0);
                    // Only byte 2 of each reply is kept as the data for that address.
                    result.Add(returnPackage[2]);
                }
                pedal.flashContents = result;
                return;
            };
            DAO.queue.Enqueue(sendFlashHandleQueue);
        }

        public void GetPeripheralConnectionState()
        {
            Action getPeripheralConnectionState = () =>
            {
                var returnPackage = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetPeripheralConnectionStateDataPackage(), 0);
                // Byte 0 of the reply carries a CommunicationResult; any value other than
                // Acknowledge is reported with the device hash and the name of that value.
                if (returnPackage[0] == (int)CommunicationResult.Acknowledge)
                {
                    // BitConverter.ToBoolean treats any nonzero byte at offset 2 as connected.
                    var clutchConnected = BitConverter.ToBoolean(returnPackage, 2);
                    if (pedal.ClutchConnected != clutchConnected)
                    {
                        // another call to be sure...
                        returnPackage = DAO.SendDataWithReturn(AnalogUtilPIC.CreateGetPeripheralConnectionStateDataPackage(), 0);
                        clutchConnected = BitConverter.ToBoolean(returnPackage, 2);

                        // ClutchConnected changes only when this second reply also differs from
                        // the stored state; a single differing reply is dropped.
                        if (pedal.ClutchConnected != clutchConnected)
                        {
                            pedal.ClutchConnected = clutchConnected;
                        }
                    }
                }
                else
                {
                    ErrorInformer.AddErrorMessage(
                        string.Format(
                            "Peripheral connection state call failed in device {0} with result: {1}",
                            this.pedal.GetDeviceHashId(),
                            Enum.GetName(typeof(CommunicationResult), returnPackage[0])));
                }

                return;
            };
            DAO.queue.Enqueue(getPeripheralConnectionState);
        }
    }
}
