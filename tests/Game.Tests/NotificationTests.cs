/*
 * Checks the push notification prompt and the local reminders queued through Pushwoosh when the
 * app loses focus. The StartMenu, Click and Shows helpers come in through the static import of
 * StartupTests. ReturnFromLevel opens the level map the way the end of a level does, which is
 * where an of-age player is asked. Accepted players get reminders queued on SetFocus(false) and
 * cleared on SetFocus(true), and Scheduled reads them back as delays in seconds. AcceptedPlayer
 * sets the push manager's reminder hours one and two hours after the current hour so today's
 * reminders still lie ahead.
 */
using System;
using System.IO;
using System.Linq;
using Resource;
using Resource.Plugins;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Game.Tests.StartupTests;

namespace Game.Tests
{
    public class NotificationTests : GameTest
    {
        static int[] Scheduled
        {
            // Delay in seconds of each queued local notification, in queue order.
            get { return Pushwoosh.Instance.LocalNotifications.Select(n => n.Seconds).ToArray(); }
        }

        /// <summary>
        /// Back on the level map after playing Tropics_01, as the end of a level sends the player.
        /// </summary>
        static void ReturnFromLevel()
        {
            // The level is set before loading, so the map opens as it would after Tropics_01.
            GameManager.Instance.SetLevel("Tropics_01", LevelEnvironment.Tropics);
            LoadingManager.Instance.LoadScene(GameManager.SelectionScene, new LoadingData(LoadingDataType.Menu, "Level Select"));
            Engine.Run(1.5f);
        }

        /// <summary>
        /// An accepted player whose reminder hours are both still ahead today.
        /// </summary>
        static LocalPushManager AcceptedPlayer(bool aClaimedToday)
        {
            GameManager game = StartMenu();
            game.UserData.NotificationsStatus = RegistrationStatus.Accepted;
            if (!aClaimedToday)
            {
                // A claim dated yesterday, stored as a file time, leaves today's prize unclaimed.
                game.UserData.LastClaimedDailyRewardDate = DateTime.Now.AddDays(-1).ToFileTime();
            }
            LocalPushManager push = UnityEngine.Object.FindObjectOfType<LocalPushManager>();
            Host.Build.Set(push, "morningPushTime", DateTime.Now.Hour + 1, "eveningPushTime", DateTime.Now.Hour + 2);
            return push;
        }

        [Fact]
        public void APlayerOfAgeAcceptsThePromptAfterALevelAndGetsRemindersInTheBackground()
        {
            StartMenu();
            Click("Close");
            ReturnFromLevel();
            Assert.True(Shows("Accept"));
            Click("Accept");
            Engine.Run(0.2f);
            Assert.False(Shows("Accept"));
            Assert.Equal(RegistrationStatus.Accepted, GameManager.Instance.UserData.NotificationsStatus);
            // The accepted status is written to the user data file as the number 1.
            Assert.Contains("\"notificationsStatus\": 1", File.ReadAllText(Path.Combine(DataPath, "UserData.gls")));

            // Back to the main menu first: each reminder is still scheduled once.
            LoadingManager.Instance.LoadScene(GameManager.MainMenuScene);
            Engine.Run(1.5f);
            Device.SetFocus(false);
            Assert.NotEmpty(Scheduled);
            // One reminder lies three days ahead: 3 × 86400 seconds.
            Assert.Contains(Scheduled, s => s == 3 * 86400);
            // Every text and delay pair is distinct, so the visit to the menu queued nothing
            // twice.
            Assert.Equal(Scheduled.Length, Pushwoosh.Instance.LocalNotifications.Select(n => n.Text + n.Seconds).Distinct().Count());
            Device.SetFocus(true);
            Assert.Empty(Scheduled);

            // Accepted players are registered at each start, and are not asked again.
            Restart();
            StartMenu();
            Assert.Contains("[Pushwoosh] Registered for push notifications", Engine.Log);
            ReturnFromLevel();
            Assert.False(Shows("Accept"));
        }

        [Fact]
        public void ADeclinedPromptIsSavedAndSchedulesNothing()
        {
            StartMenu();
            ReturnFromLevel();
            Click("Decline");
            Assert.Equal(RegistrationStatus.Declined, GameManager.Instance.UserData.NotificationsStatus);
            Device.SetFocus(false);
            Assert.Empty(Scheduled);
            Assert.Contains("AllowPushNotifications == false", Engine.Log);
        }

        [Fact]
        public void AnUnderagePlayerIsNotAsked()
        {
            StartMenu(false);
            ReturnFromLevel();
            Assert.False(Shows("Accept"));
            Assert.Equal(RegistrationStatus.None, GameManager.Instance.UserData.NotificationsStatus);
        }

        [Theory]
        [InlineData(false, 10)]
        [InlineData(true, 8)]
        public void SameDayPrizeRemindersAreSkippedAfterAClaimToday(bool aClaimedToday, int aCount)
        {
            LocalPushManager push = AcceptedPlayer(aClaimedToday);
            Device.SetFocus(false);
            Assert.Equal(aCount, Scheduled.Length);
            // Unclaimed gives 10 reminders, including some due within a day; claimed today gives
            // 8, none within a day.
            Assert.Equal(!aClaimedToday, Scheduled.Any(s => s < 86400));

            // The upgrade reminder is sent once: a return before it falls due schedules it again.
            Device.SetFocus(true);
            Device.SetFocus(false);
            Assert.Equal(aCount, Scheduled.Length);
            // With the upgrade reminder due now, two more background passes leave the queue one
            // shorter and set HasPushedAboutUpgrade.
            Host.Build.Set(push, "daysUntilInitialUpgradePush", 0);
            Device.SetFocus(true);
            Device.SetFocus(false);
            Device.SetFocus(true);
            Device.SetFocus(false);
            Assert.Equal(aCount - 1, Scheduled.Length);
            Assert.True(GameManager.Instance.UserData.HasPushedAboutUpgrade);
        }

        [Fact]
        public void TestModeSchedulesTheRemindersSecondsApart()
        {
            Host.Build.Set(AcceptedPlayer(true), "testMode", true);
            Device.SetFocus(false);
            // In test mode the delays come in pairs 5 seconds apart, each pair 60 seconds after
            // the last, followed by two at 180.
            Assert.Equal(new[] { 5, 10, 65, 70, 125, 130, 185, 190, 180, 180 }, Scheduled);
        }
    }
}
