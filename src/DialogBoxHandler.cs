/*
 * Any thread may put a (text, seconds) pair on notificationQueue. Update, which Unity runs each
 * frame, counts the shown notification down and dequeues the next one only once that time is used
 * up. It hides the panel when nothing is waiting. SpawnUserAskDialog replaces both buttons'
 * listeners on every call, and Awake sets instance for static access.
 */
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shows queued notifications one at a time, each for its number of seconds, and the yes/no dialog.
/// notificationQueue may be filled from any thread.
/// </summary>
public class DialogBoxHandler : MonoBehaviour
{
    public static DialogBoxHandler instance;
    public static ConcurrentQueue<(string, float)> notificationQueue = new ConcurrentQueue<(string, float)>();

    public GameObject notificationObject;
    public Text notificationText;
    public GameObject dialogObject;
    public Text dialogTitleText;
    public Text dialogText;
    public Button yesButton;
    public Button noButton;

    private float notificationTimeLeft;

    void Awake()
    {
        instance = this;
        dialogObject.SetActive(false);
        notificationObject.SetActive(false);
    }

    void Update()
    {
        // The count keeps falling while nothing is shown, so a notification queued then appears on
        // the next frame.
        notificationTimeLeft -= Time.deltaTime;
        if (notificationTimeLeft > 0)
        {
            return;
        }

        if (notificationQueue.TryDequeue(out var notification))
        {
            notificationText.text = notification.Item1;
            notificationTimeLeft = notification.Item2;
            notificationObject.SetActive(true);
        }
        else
        {
            notificationObject.SetActive(false);
        }
    }

    public void SpawnUserAskDialog(string title, string text, UnityAction onYes)
    {
        dialogTitleText.text = title;
        dialogText.text = text;
        // Cleared first, so a reused dialog does not also run the onYes of an earlier call.
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(onYes);
        yesButton.onClick.AddListener(() => dialogObject.SetActive(false));
        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(() => dialogObject.SetActive(false));
        dialogObject.SetActive(true);
    }
}
