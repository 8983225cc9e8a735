// The stand-in device as a program of its own (see StandInDevice.cs). It runs until it is stopped.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        private const string Usage = "usage: StandIn --folder DIR --id USB_ID [--firmware STRING] [--clutch] [--positions T,B,C] [--lcd FIRMWARE]";

        public static int Main(string[] args)
        {
            string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
            var folder = Option("--folder");
            var id = Option("--id");
            if (folder == null || id == null)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            using var device = new StandInDevice(folder, id);
            device.firmwareString = Option("--firmware") ?? device.firmwareString;
            device.lcdFirmwareString = Option("--lcd");
            device.clutchConnected = args.Contains("--clutch");
            // Positions are set once from --positions and then stay fixed, unlike a real pedal,
            // whose readings follow its travel.
            var positions = Option("--positions")?.Split(',') ?? new string[0];
            for (var i = 0; i < positions.Length && i < device.positions.Length; i++)
            {
                device.positions[i] = float.Parse(positions[i], CultureInfo.InvariantCulture);
            }

            var stop = new ManualResetEventSlim();
            Action<PosixSignalContext> onStop = context =>
            {
                context.Cancel = true;
                stop.Set();
            };
            using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onStop);
            using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, onStop);
            Console.WriteLine("Stand-in " + (device.lcdFirmwareString != null ? "Race LCD" : "pedal") + " at " + device.LinkPath);
            stop.Wait();
            return 0;
        }
    }
}
