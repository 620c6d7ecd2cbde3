// Stands in for the Pushwoosh push notification plugin for Unity: registration succeeds with a
// token on a later frame; local notifications are recorded (text, seconds) until cleared.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public class Pushwoosh : MonoBehaviour
{
    public class LocalNotification
    {
        public int Id;
        public string Text;
        public int Seconds;
    }

    public delegate void RegistrationSuccessHandler(string token);

    public delegate void RegistrationErrorHandler(string error);

    private static Pushwoosh instance;
    private int nextId = 1;

    public event RegistrationSuccessHandler OnRegisteredForPushNotifications;

    /// <summary>
    /// This stub never raises this event, because registration always succeeds.
    /// </summary>
    public event RegistrationErrorHandler OnFailedToRegisteredForPushNotifications;

    /// <summary>
    /// The notifications scheduled and not cleared.
    /// </summary>
    public readonly List<LocalNotification> LocalNotifications = new List<LocalNotification>();

    public bool MultiNotificationMode { get; private set; }

    public static Pushwoosh Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject gameObject = new GameObject("Pushwoosh");
                DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<Pushwoosh>();
            }
            return instance;
        }
    }

    public void RegisterForPushNotifications()
    {
        Later.Call(() =>
        {
            string token = Guid.NewGuid().ToString("N");
            Engine.WriteLog("[Pushwoosh] Registered for push notifications");
            if (OnRegisteredForPushNotifications != null)
            {
                OnRegisteredForPushNotifications(token);
            }
        });
    }

    public void SetMultiNotificationMode()
    {
        // This only records the flag, and nothing about how notifications are shown changes.
        MultiNotificationMode = true;
    }

    public int ScheduleLocalNotification(string text, int seconds)
    {
        LocalNotification notification = new LocalNotification { Id = nextId++, Text = text, Seconds = seconds };
        LocalNotifications.Add(notification);
        Engine.WriteLog("[Pushwoosh] Local notification in " + seconds + " s: " + text);
        return notification.Id;
    }

    public void ClearLocalNotifications()
    {
        LocalNotifications.Clear();
        Engine.WriteLog("[Pushwoosh] Local notifications cleared");
    }
}
