// Part of the stand-in device (see StandInDevice.cs): a pseudo-terminal in raw mode, which
// carries the 64-byte reports both ways unchanged. Linux libc through P/Invoke.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace StandIn
{
    public sealed class PseudoTerminal : IDisposable
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;

        private readonly int master;
        private readonly int slave;

        public PseudoTerminal()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
            {
                throw new IOException("No pseudo-terminal: error " + Marshal.GetLastWin32Error());
            }

            SlavePath = Marshal.PtrToStringAnsi(ptsname(master));
            // Kept open, so that the master end does not hang up while the app has its handles closed.
            slave = open(SlavePath, O_RDWR | O_NOCTTY);
            var termios = new byte[256];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
        }

        public string SlavePath { get; }

        /// <summary>
        /// Reads what has arrived, waiting at most timeoutMs; 0 when nothing came.
        /// </summary>
        public int Read(byte[] buffer, int timeoutMs)
        {
            var fds = new[] { new PollFd { fd = master, events = POLLIN } };
            if (poll(fds, 1, timeoutMs) <= 0 || (fds[0].revents & POLLIN) == 0)
            {
                return 0;
            }

            // A read returns whatever bytes have arrived, which may be only part of a report,
            // unlike a HID device handle, where each read gives one whole report;
            // StandInDevice.Serve gathers the bytes into 64-byte reports.
            return Math.Max(0, (int)read(master, buffer, (IntPtr)buffer.Length));
        }

        public void Write(byte[] data)
        {
            write(master, data, (IntPtr)data.Length);
        }

        public void Dispose()
        {
            close(slave);
            close(master);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int posix_openpt(int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int grantpt(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlockpt(int fd);

        [DllImport("libc")]
        private static extern IntPtr ptsname(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int optionalActions, byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc")]
        private static extern int close(int fd);
    }
}
