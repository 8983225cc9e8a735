// Stand-in for a pedal set (Forte, Invicta, Tellaza Invicta) or a Race LCD on USB HID, which this
// machine lacks. It opens a pseudo-terminal and links it into a device folder under a HID path
// that holds its USB id, so the app opens it as it opens a HID device, and answers each 64-byte
// report from the state it keeps. Reply byte 0 is ACK (0x06) or NAK (0x15), data from byte 2.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;

namespace StandIn
{
    public sealed class StandInDevice : IDisposable
    {
        private const byte Ack = 0x06;
        private const byte Nak = 0x15;
        private const int Pins = 3;
        private const int RawMax = 4095;

        private readonly PseudoTerminal terminal = new PseudoTerminal();
        private readonly Thread thread;
        private volatile bool running = true;

        // Pedal state; a Race LCD answers only its firmware string and boot loader mode.
        public string firmwareString = "Mar 15 202110:00:00";
        public byte processorType = 1;
        public string lcdFirmwareString;
        public volatile bool clutchConnected;
        public readonly ConcurrentQueue<bool> clutchReadings = new ConcurrentQueue<bool>();
        public readonly float[] positions = new float[Pins];
        public readonly int[] calibrationMax = { 4000, 4000, 4000 };
        public readonly int[] calibrationMin = { 100, 100, 100 };
        public readonly int[] deadzoneMax = { 1000, 1000, 1000 };
        public readonly int[] deadzoneMin = { 0, 0, 0 };
        public readonly int[,] responseCurve = { { 0, 20, 40, 60, 80, 100 }, { 0, 20, 40, 60, 80, 100 }, { 0, 20, 40, 60, 80, 100 } };
        public readonly bool[] responseCurveActive = new bool[Pins];
        public readonly byte[] rgb = new byte[3];
        /// <summary>
        /// An in-memory array that starts zeroed on each run and is lost when the process ends,
        /// unlike real flash memory, which keeps its contents without power; the settings fields
        /// are never reloaded from it.
        /// </summary>
        public readonly byte[] flash = new byte[256];
        public volatile bool bootLoaderMode;

        /// <summary>
        /// Links the device into deviceFolder as "hid#" + usbId + "#" + instance.
        /// </summary>
        public StandInDevice(string deviceFolder, string usbId, string instance = "1")
        {
            Directory.CreateDirectory(deviceFolder);
            LinkPath = Path.Combine(deviceFolder, "hid#" + usbId + "#" + instance);
            File.CreateSymbolicLink(LinkPath, terminal.SlavePath);
            thread = new Thread(Serve) { IsBackground = true, Name = "stand-in " + usbId };
            thread.Start();
        }

        public string LinkPath { get; }

        /// <summary>
        /// Unplugs the device: the link goes, and the pseudo-terminal closes.
        /// </summary>
        public void Dispose()
        {
            File.Delete(LinkPath);
            running = false;
            thread.Join();
            terminal.Dispose();
        }

        private void Serve()
        {
            var report = new byte[64];
            var filled = 0;
            var chunk = new byte[64];
            while (running)
            {
                var count = terminal.Read(chunk, 100);
                for (var i = 0; i < count; i++)
                {
                    report[filled++] = chunk[i];
                    if (filled == report.Length)
                    {
                        terminal.Write(Answer(report));
                        filled = 0;
                    }
                }
            }
        }

        private byte[] Answer(byte[] p)
        {
            var reply = new byte[64];
            reply[0] = Ack;
            reply[1] = p[1];
            int pin = p[3];
            if (p[0] != 0x02)
            {
                reply[0] = Nak;
            }
            else if (lcdFirmwareString != null)
            {
                if (p[1] == 0x50 && p[2] == 0x01)
                {
                    Encoding.ASCII.GetBytes(lcdFirmwareString).CopyTo(reply, 2);
                }
                else if (p[1] == 0x50 && p[2] == 0x02)
                {
                    EnterBootLoader();
                }
                else
                {
                    reply[0] = Nak;
                }
            }
            else if (p[1] == 0x31 && p[2] == 0x11)
            {
                reply[2] = processorType;
                Encoding.ASCII.GetBytes(firmwareString).CopyTo(reply, 3);
            }
            else if (p[1] == 0x30 && p[2] == 0x12)
            {
                EnterBootLoader();
            }
            else if (p[1] == 0x42)
            {
                reply[2] = (byte)((clutchReadings.TryDequeue(out var reading) ? reading : clutchConnected) ? 1 : 0);
            }
            else if (p[1] == 0x31 && p[2] == 0x10)
            {
                for (var i = 0; i < Pins; i++)
                {
                    var inputs = ComputeInputs(i);
                    for (var stage = 0; stage < inputs.Length; stage++)
                    {
                        Put16(reply, 2 + stage * 6 + i * 2, inputs[stage]);
                    }
                }
            }
            else if (p[1] == 0x31 && p[2] == 0x0D && pin < Pins)
            {
                Put16(reply, 2, calibrationMax[pin]);
                Put16(reply, 4, calibrationMin[pin]);
                Put16(reply, 6, deadzoneMax[pin]);
                Put16(reply, 8, deadzoneMin[pin]);
                reply[10] = (byte)(responseCurveActive[pin] ? 1 : 0);
            }
            else if (p[1] == 0x30 && p[2] == 0x0D && pin < Pins)
            {
                calibrationMax[pin] = Get16(p, 4);
                calibrationMin[pin] = Get16(p, 6);
                deadzoneMax[pin] = Get16(p, 8);
                deadzoneMin[pin] = Get16(p, 10);
                responseCurveActive[pin] = p[12] != 0;
            }
            else if (p[1] == 0x31 && p[2] == 0x0F && pin < Pins)
            {
                for (var i = 0; i < 6; i++)
                {
                    reply[2 + i] = (byte)responseCurve[pin, i];
                }
            }
            else if (p[1] == 0x30 && p[2] == 0x0F && pin < Pins && p[4] < 6)
            {
                responseCurve[pin, p[4]] = p[5];
            }
            else if (p[1] == 0x12 && p[2] == 5)
            {
                Array.Copy(p, 3, rgb, 0, 3);
            }
            else if (p[1] == 0x13 && p[2] == 6)
            {
                Array.Copy(rgb, 0, reply, 2, 3);
                reply[5] = 255;
            }
            else if (p[1] == 0x00 && p[2] == 0x01)
            {
                reply[2] = flash[Get16(p, 3) % flash.Length];
            }
            else if (p[1] == 0x06)
            {
                SaveSettingsToFlash();
                Console.WriteLine("Stand-in device: settings saved to flash");
            }
            else
            {
                reply[0] = Nak;
            }

            return reply;
        }

        /// <summary>
        /// Raw, calibrated, deadzone, response curve and linearized input of a pin, the last four
        /// in per mille.
        /// </summary>
        private int[] ComputeInputs(int pin)
        {
            int raw = (int)(Math.Clamp(positions[pin], 0f, 1f) * RawMax);
            int calibrated = Scale(raw, calibrationMin[pin], calibrationMax[pin]);
            int deadzone = Scale(calibrated, deadzoneMin[pin], deadzoneMax[pin]);
            int segment = Math.Min(deadzone / 200, 4);
            int curve = responseCurve[pin, segment] * 10 + (responseCurve[pin, segment + 1] - responseCurve[pin, segment]) * (deadzone - segment * 200) / 20;
            return new[] { raw, calibrated, deadzone, curve, responseCurveActive[pin] ? curve : deadzone };
        }

        private static int Scale(int value, int min, int max)
        {
            return max <= min ? 0 : Math.Clamp((value - min) * 1000 / (max - min), 0, 1000);
        }

        /// <summary>
        /// Per pin 15 bytes (calibration max and min, deadzone max and min, six curve points, the
        /// curve flag), then red, green and blue.
        /// </summary>
        private void SaveSettingsToFlash()
        {
            for (var pin = 0; pin < Pins; pin++)
            {
                var at = pin * 15;
                Put16(flash, at, calibrationMax[pin]);
                Put16(flash, at + 2, calibrationMin[pin]);
                Put16(flash, at + 4, deadzoneMax[pin]);
                Put16(flash, at + 6, deadzoneMin[pin]);
                for (var i = 0; i < 6; i++)
                {
                    flash[at + 8 + i] = (byte)responseCurve[pin, i];
                }

                flash[at + 14] = (byte)(responseCurveActive[pin] ? 1 : 0);
            }

            Array.Copy(rgb, 0, flash, Pins * 15, 3);
        }

        private void EnterBootLoader()
        {
            bootLoaderMode = true;
            Console.WriteLine("Stand-in device: boot loader mode");
        }

        private static void Put16(byte[] buffer, int at, int value)
        {
            buffer[at] = (byte)(value >> 8);
            buffer[at + 1] = (byte)value;
        }

        private static int Get16(byte[] buffer, int at) => (buffer[at] << 8) | buffer[at + 1];
    }
}
