/*
 * Schedules and clears the game's local reminder notifications as the app loses and regains focus.
 * Awake sets up the push plugin once and keeps this object across scenes. Each loss of focus
 * queues prize reminders for today and the next few days, a reminder for when the app has not been
 * opened, and a one-time upgrade reminder. Each regain of focus clears them all. The saved user
 * data and upgradePushDate carry state between these calls. Nothing is scheduled or cleared unless
 * the user has accepted notifications.
 */
using Resource;
using Resource.Plugins;
using UnityEngine;

public class LocalPushManager : MonoBehaviour
{
    /// <summary>
    /// One message is picked at random for each morning reminder, so this and the other message
    /// arrays must be non-empty whenever their reminder gets scheduled, or the index is out of
    /// range.
    /// </summary>
    [SerializeField]
    string[] morningPrizePushMessages;

    [SerializeField]
    string[] eveningPrizePushMessages;

    [SerializeField]
    string[] notOpenedAppPushMessages;

    [SerializeField]
    string[] initialUpgradePushMessages;

    /// <summary>
    /// Registers for push in Awake, shortens the same-day delays to 5 and 10 seconds, forces prize
    /// reminders on and turns a day into 60 seconds.
    /// </summary>
    [SerializeField]
    bool testMode;

    /// <summary>
    /// Number of following days that each get a morning and an evening prize reminder.
    /// </summary>
    [SerializeField]
    int daysToPushPrizes = 3;

    [SerializeField]
    int daysUntilNotOpenedAppPush = 3;

    [SerializeField]
    int daysUntilInitialUpgradePush = 3;

    /// <summary>
    /// Hours on the 24-hour clock, compared against the current "HH" hour.
    /// </summary>
    [SerializeField]
    int morningPushTime = 10;

    [SerializeField]
    int eveningPushTime = 18;

    /// <summary>
    /// Every day count below is multiplied by this. Test mode overwrites it with 60 on this
    /// instance.
    /// </summary>
    [SerializeField]
    int secondsInADay = 86400;

    /// <summary>
    /// When the upgrade reminder scheduled by this run falls due.
    /// </summary>
    System.DateTime upgradePushDate;

    /// <summary>
    /// DontDestroyOnLoad keeps this object alive through later scene loads, so focus changes keep
    /// being handled after the menu scene is gone.
    /// </summary>
    void Awake()
    {
        Singleton<PushNotificationManager>.Instance.Initialize();
        if (testMode)
        {
            Singleton<PushNotificationManager>.Instance.Register();
        }

        Pushwoosh.Instance.SetMultiNotificationMode();
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationFocus(bool aFocus)
    {
        if (Singleton<GameManager>.Instance.UserData.NotificationsStatus != RegistrationStatus.Accepted)
        {
            Debug.Log("AllowPushNotifications == false");
            return;
        }

        // Regaining focus drops every pending reminder. Losing focus schedules a fresh set, so
        // reminders never pile up across sessions. An upgrade reminder dropped before it fell due
        // is scheduled again.
        if (aFocus)
        {
            Pushwoosh.Instance.ClearLocalNotifications();
            if (System.DateTime.Now < upgradePushDate)
            {
                Singleton<GameManager>.Instance.UserData.HasPushedAboutUpgrade = false;
            }
        }
        else
        {
            int currentHour = int.Parse(System.DateTime.Now.ToString("HH"));
            int currentMinute = int.Parse(System.DateTime.Now.ToString("mm"));
            int currentSecond = int.Parse(System.DateTime.Now.ToString("ss"));

            // Seconds from now until the configured hour today; negative once that hour has
            // passed. At 14:30:00 the morning value is -1800 + (10 - 14) * 3600 = -16200 and the
            // evening value is -1800 + 4 * 3600 = 12600.
            int timeInSecondsUntilMorningPush = -currentSecond - (60 * currentMinute) + ((morningPushTime - currentHour) * 60 * 60);
            int timeInSecondsUntilEveningPush = -currentSecond - (60 * currentMinute) + ((eveningPushTime - currentHour) * 60 * 60);

            if (testMode)
            {
                timeInSecondsUntilMorningPush = 5;
                timeInSecondsUntilEveningPush = 10;
            }

            bool showInitialPushes = false;
            // A stored value of -1 means no daily reward has ever been claimed, so prize reminders
            // for today are always wanted. Otherwise they are wanted only when the last claim was
            // not made today.
            if (Singleton<GameManager>.Instance.UserData.LastClaimedDailyRewardDate != -1L)
            {
                System.DateTime lastRewardClaimDate = System.DateTime.FromFileTime(Singleton<GameManager>.Instance.UserData.LastClaimedDailyRewardDate);
                if (lastRewardClaimDate.Date != System.DateTime.Now.Date)
                {
                    showInitialPushes = true;
                }
            }
            else
            {
                showInitialPushes = true;
            }

            if (testMode)
            {
                showInitialPushes = true;
            }

            if (showInitialPushes)
            {
                // A same-day reminder is only queued while its hour is still ahead, which keeps
                // its delay positive; at 09:45:00 the morning delay is -2700 + 3600 = 900 seconds.
                if (currentHour < morningPushTime || testMode)
                {
                    int pushIndex = Random.Range(0, morningPrizePushMessages.Length);
                    Pushwoosh.Instance.ScheduleLocalNotification(morningPrizePushMessages[pushIndex], timeInSecondsUntilMorningPush);
                    Debug.Log("Scheduling same-day morning push for " + timeInSecondsUntilMorningPush + " seconds from now");
                }

                if (currentHour < eveningPushTime || testMode)
                {
                    int pushIndex = Random.Range(0, eveningPrizePushMessages.Length);
                    Pushwoosh.Instance.ScheduleLocalNotification(eveningPrizePushMessages[pushIndex], timeInSecondsUntilEveningPush);
                    Debug.Log("Scheduling same-day evening push for " + timeInSecondsUntilEveningPush + " seconds from now");
                }
            }

            if (testMode)
            {
                secondsInADay = 60;
            }

            // Each pass moves both offsets one day later, so pass one targets tomorrow. At
            // 14:30:00 the morning offset becomes -16200 + 86400 = 70200, which is 10:00 the next
            // day. The checks below skip any delay that is still zero or negative.
            for (int i = 0; i < daysToPushPrizes; i++)
            {
                timeInSecondsUntilMorningPush += secondsInADay;
                timeInSecondsUntilEveningPush += secondsInADay;

                int pushIndex = 0;

                if (timeInSecondsUntilMorningPush > 0)
                {
                    pushIndex = Random.Range(0, morningPrizePushMessages.Length);
                    Pushwoosh.Instance.ScheduleLocalNotification(morningPrizePushMessages[pushIndex], timeInSecondsUntilMorningPush);
                    Debug.Log("Scheduling morning push for " + timeInSecondsUntilMorningPush + " seconds from now");
                }

                if (timeInSecondsUntilEveningPush > 0)
                {
                    pushIndex = Random.Range(0, eveningPrizePushMessages.Length);
                    Pushwoosh.Instance.ScheduleLocalNotification(eveningPrizePushMessages[pushIndex], timeInSecondsUntilEveningPush);
                    Debug.Log("Scheduling evening push for " + timeInSecondsUntilEveningPush + " seconds from now");
                }
            }

            // This is queued on every backgrounding and cleared on every return, so it only shows
            // if the app stays closed the whole time; with the defaults that is 3 * 86400 = 259200
            // seconds.
            int notOpenedAppPushIndex = Random.RandomRange(0, notOpenedAppPushMessages.Length);
            Pushwoosh.Instance.ScheduleLocalNotification(notOpenedAppPushMessages[notOpenedAppPushIndex], (secondsInADay * daysUntilNotOpenedAppPush));
            Debug.Log("Scheduling 'non-active' push for " + (secondsInADay * daysUntilNotOpenedAppPush) + " seconds from now");

            // The upgrade reminder is scheduled at most once per user. The flag is saved right
            // away, so later backgrounding does not queue it again unless a return before it fell
            // due dropped it.
            if (!Singleton<GameManager>.Instance.UserData.HasPushedAboutUpgrade && !Singleton<GameManager>.Instance.UserData.HasUpgraded)
            {
                int initialUpgradePushIndex = Random.RandomRange(0, initialUpgradePushMessages.Length);
                Pushwoosh.Instance.ScheduleLocalNotification(initialUpgradePushMessages[initialUpgradePushIndex], (secondsInADay * daysUntilInitialUpgradePush));
                // Kept only in memory. The focus handler compares it with the current time to tell
                // whether the reminder was cleared before it could show.
                upgradePushDate = System.DateTime.Now.AddSeconds(secondsInADay * daysUntilInitialUpgradePush);
                Singleton<GameManager>.Instance.UserData.HasPushedAboutUpgrade = true;
                Singleton<GameManager>.Instance.SaveUserData();
                Debug.Log("Scheduling 'initial upgrade' push for " + (secondsInADay * daysUntilInitialUpgradePush) + " seconds from now");
            }
        }
    }
}
