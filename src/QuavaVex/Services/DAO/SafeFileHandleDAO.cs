/*
 * Wraps one device's write and read handles in unbuffered streams and gives two ways to talk to
 * it: SendDataWithReturn, called straight from any thread, and the queue, which a background
 * worker started in the constructor drains one item at a time. Every write and its reply read
 * happen under sendLock, so a direct send and a queued send can't interleave their reports.
 */
namespace QuavaVex.Services.DAO
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Threading;

    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// Talks to one device through its write and read handles in 64-byte reports. Work put on the
    /// queue runs in order on the DAO's own worker thread.
    /// </summary>
    public class SafeFileHandleDAO : IDisposable
    {
        private const int ReportSize = 64;

        private readonly string usbPath;
        private readonly FileStream writeStream;
        private readonly FileStream readStream;
        private readonly object sendLock = new object();
        private readonly Thread worker;
        private volatile bool running = true;

        public readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        public volatile bool isSendingFromQueue;
        public volatile bool isSendingDirect;

        public SafeFileHandleDAO(string usbPath, SafeFileHandle writeHandle, SafeFileHandle readHandle)
        {
            this.usbPath = usbPath;
            // A buffer size of 0 turns off FileStream buffering, so each Write reaches the handle
            // at once as one whole report.
            writeStream = new FileStream(writeHandle, FileAccess.Write, 0);
            readStream = new FileStream(readHandle, FileAccess.Read, 0);
            worker = new Thread(RunQueue) { IsBackground = true, Name = "DAO " + usbPath };
            worker.Start();
        }

        /// <summary>
        /// Writes the package and returns the device's 64-byte reply.
        /// </summary>
        public byte[] SendDataWithReturn(byte[] package, int timeout)
        {
            // Holding the lock across the write and the read keeps each reply matched to its own
            // request when the worker and a direct caller send at the same time.
            lock (sendLock)
            {
                // Exactly 64 bytes are always written, so the package must be at least ReportSize
                // bytes long.
                writeStream.Write(package, 0, ReportSize);
                var reply = new byte[ReportSize];
                // A Read may return fewer bytes than asked for, so this loops until all 64 have
                // arrived; a Read of 0 means the stream ended.
                for (var read = 0; read < ReportSize;)
                {
                    var count = readStream.Read(reply, read, ReportSize - read);
                    if (count == 0)
                    {
                        throw new IOException("Device " + usbPath + " closed");
                    }

                    read += count;
                }

                return reply;
            }
        }

        public bool IsQueueEmptyAndTasksDone() => queue.IsEmpty && !isSendingFromQueue;

        private void RunQueue()
        {
            while (running)
            {
                if (queue.IsEmpty)
                {
                    Thread.Sleep(1);
                    continue;
                }

                // The flag is raised before the item leaves the queue, so IsQueueEmptyAndTasksDone
                // never sees an item in between.
                isSendingFromQueue = true;
                if (queue.TryDequeue(out var action))
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        // A failing action is reported rather than thrown, so the worker goes on
                        // with the next item.
                        ErrorInformer.AddErrorMessage("SafeFileHandleDAO " + usbPath + ": " + e.Message);
                    }
                }

                isSendingFromQueue = false;
            }
        }

        public void Dispose()
        {
            running = false;
            // The worker stops after its current action; Join waits up to two seconds for it
            // before the streams are closed.
            worker.Join(2000);
            writeStream.Dispose();
            readStream.Dispose();
        }
    }
}
