/*
 * Serves the given files from a new temp folder through a python3 http.server child process. It
 * points SoftwareUpdateService's URL and download folder at that server; disposing kills the
 * process and waits for it to exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using QuavaVex.Services.SoftwareUpdate;

/// <summary>
/// The stand-in update server, python3 -m http.server on 127.0.0.1, serving the given files; the
/// update service is pointed at it.
/// </summary>
public sealed class UpdateServer : IDisposable
{
    private readonly Process process;

    public UpdateServer(Dictionary<string, string> files)
    {
        var root = Directory.CreateTempSubdirectory("update-server").FullName;
        foreach (var file in files)
        {
            // Keys may name subfolders, so each file's folder is created first.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file.Key)));
            File.WriteAllText(Path.Combine(root, file.Key), file.Value);
        }

        // Port 0 lets the system pick a free port, and -u unbuffers the output so the line naming
        // the port can be read at once.
        process = Process.Start(new ProcessStartInfo("python3", "-u -m http.server 0 --bind 127.0.0.1 --directory " + root) { RedirectStandardOutput = true });
        // ReadLine blocks the constructor until the server prints that first line.
        var port = Regex.Match(process.StandardOutput.ReadLine(), @"port (\d+)").Groups[1].Value;
        SoftwareUpdateService.updateServerURL = "http://127.0.0.1:" + port + "/";
        SoftwareUpdateService.downloadFolder = Path.Combine(root, "downloads");
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}
