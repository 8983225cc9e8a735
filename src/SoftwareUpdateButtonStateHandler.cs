/*
 * Keeps the software-update button hidden until the shared SoftwareUpdateService reports the app
 * as out of date. If the state is already OutDated at Start, the button and the online version
 * label appear at once. If it is still Unknown, a coroutine polls it and, once it becomes
 * OutDated, also opens a localized dialog whose action opens a download page.
 */
using QuavaVex.Services.SoftwareUpdate;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class SoftwareUpdateButtonStateHandler : MonoBehaviour
{
    public Button softwareUpdateButton;

    public LocalizedString dialogTitle;
    public LocalizedString dialogText;
    public TextMeshProUGUI TextUpdateVersionNumber;

    private void Awake()
    {
        // Hidden in Awake, before Start reads the update state.
        softwareUpdateButton.gameObject.SetActive(false);
    }

    private void Start()
    {
        if(SoftwareUpdateService.softwareUpdateState == UpdateState.OutDated)
        {
            softwareUpdateButton.gameObject.SetActive(true);
            SetSoftwareVersionText();
            return;
        }

        if(SoftwareUpdateService.softwareUpdateState == UpdateState.Unknown)
            StartCoroutine(CheckSoftwareUpdateState());
    }

    public IEnumerator CheckSoftwareUpdateState()
    {
        // Polls once per second. Any final state other than OutDated ends the coroutine and leaves
        // the button hidden.
        while (SoftwareUpdateService.softwareUpdateState == UpdateState.Unknown)
        {
            yield return new WaitForSeconds(1);
        }

        if (SoftwareUpdateService.softwareUpdateState == UpdateState.OutDated)
        {
            SetSoftwareVersionText();
            
            softwareUpdateButton.gameObject.SetActive(true);


            // The dialog appears only after this wait, not when the state was already OutDated at
            // Start.
            DialogBoxHandler.instance.SpawnUserAskDialog(dialogTitle.GetLocalizedString(), dialogText.GetLocalizedString(), 
                                                                 delegate 
            {
                LaunchURLUtil.LaunchURL(LaunchURLUtil.websiteRacehubDownloadURL);
            });
        }
    }

    void SetSoftwareVersionText()
    {
        TextUpdateVersionNumber.text = "V" + SoftwareUpdateService.onlineVersion.ToString();
    }
}
