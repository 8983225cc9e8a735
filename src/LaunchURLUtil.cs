using QuavaVex.Services.SoftwareUpdate;
using UnityEngine;

public static class LaunchURLUtil
{
    /// <summary>
    /// The download page lies on the update server.
    /// </summary>
    public static string websiteRacehubDownloadURL => SoftwareUpdateService.updateServerURL + "download.html";

    public static void LaunchURL(string url)
    {
        Application.OpenURL(url);
    }
}
