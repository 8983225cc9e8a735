using System.Threading.Tasks;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.Services.USBHandler;
using UnityEngine;

/// <summary>
/// Starts the app's work: the software version check once, off the main thread, and a look at
/// the device folder every scanInterval seconds.
/// </summary>
public class DeviceStartup : MonoBehaviour
{
    public string deviceFolder;
    public float scanInterval = 1f;

    private float timeToScan;

    void Start()
    {
        Task.Run(SoftwareUpdateService.CheckSoftwareUpdate);
    }

    void Update()
    {
        timeToScan -= Time.deltaTime;
        if (timeToScan <= 0)
        {
            timeToScan = scanInterval;
            USBDeviceScanner.ScanDevices(deviceFolder);
        }
    }
}
