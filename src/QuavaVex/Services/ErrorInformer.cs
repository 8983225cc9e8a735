namespace QuavaVex.Services
{
    using System;
    using System.Collections.Concurrent;

    /// <summary>
    /// Collects error messages from any thread and writes each to the error output.
    /// </summary>
    public static class ErrorInformer
    {
        public static readonly ConcurrentQueue<string> errorMessages = new ConcurrentQueue<string>();

        public static void AddErrorMessage(string message)
        {
            errorMessages.Enqueue(message);
            Console.Error.WriteLine(message);
        }
    }
}
