using System.Collections;
using QuavaVex.SimSportsDevices;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.SimSportsDevices.Manager;
using UnityEngine;

/// <summary>
/// Holds the selected pedal: the first one connected, until it is removed. Device events come from
/// worker threads, so the graphics are brought up to date in Update, on the main thread.
/// </summary>
public class PedalDeviceHolder : MonoBehaviour
{
    public static PedalDeviceHolder instance;

    public SimSportsPedal selectedPedalInvicta;
    public float saveDelay = 1f;

    private volatile bool selectionChanged;
    private float saveTimeLeft;
    private bool saving;

    void Awake()
    {
        instance = this;
        GlobalDeviceManager.DeviceChangedEvent += OnDeviceChanged;
    }

    void OnDestroy()
    {
        GlobalDeviceManager.DeviceChangedEvent -= OnDeviceChanged;
    }

    void Update()
    {
        var pedal = selectedPedalInvicta;
        if (selectionChanged && pedal != null)
        {
            selectionChanged = false;
            PanelProductGraphicsHandler.ActivateCurrentDevice(pedal.GetDeviceIdentifier(), pedal.ClutchConnected);
        }
    }

    void OnDeviceChanged(object sender, DeviceChangedEventArgs e)
    {
        if (e.eventType == DeviceChangedEventType.Added && selectedPedalInvicta == null
            && GlobalDeviceManager.connectedSimSportsDevices.TryGetValue(e.hashId, out var device) && device is SimSportsPedal pedal)
        {
            pedal.propertyChangedEvent += OnPedalPropertyChanged;
            selectedPedalInvicta = pedal;
            selectionChanged = true;
        }
        else if (e.eventType == DeviceChangedEventType.Removed && selectedPedalInvicta?.GetDeviceHashId() == e.hashId)
        {
            selectedPedalInvicta.propertyChangedEvent -= OnPedalPropertyChanged;
            selectedPedalInvicta = null;
        }
    }

    void OnPedalPropertyChanged(object sender, DevicePropertyEventArgs e)
    {
        if (e.eventType == DevicePropertyEventType.ClutchConnection)
        {
            selectionChanged = true;
        }
    }

    /// <summary>
    /// Saves the selected pedal's settings on the pedal saveDelay seconds after the last call.
    /// </summary>
    public void StartSaveCoroutine()
    {
        saveTimeLeft = saveDelay;
        if (!saving)
        {
            saving = true;
            StartCoroutine(SaveAfterDelay());
        }
    }

    IEnumerator SaveAfterDelay()
    {
        while (saveTimeLeft > 0)
        {
            yield return null;
            saveTimeLeft -= Time.deltaTime;
        }

        saving = false;
        selectedPedalInvicta?.generalFunctionsService.SaveAllSettings();
    }
}
