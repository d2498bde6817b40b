/*
 * Checks three things: settings pivot choices take effect at once and survive a restart; toggling
 * run-under-lockscreen warns first and ends the app only on ok; and each about button launches its
 * expected task or page.
 */
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsTakeEffectAndAreKept()
        {
            var data = Phone.NewData();
            var output = Phone.Run(data, Phone.FirstStart
                + "tap settings; tap numbersColor; tap disableLockscreenCheckBox; tap stopwatchAtLaunch; tap disableMessages; tap timers; show");
            Assert.Contains("phone: lock screen disabled", output);
            Assert.Equal("display1: \"00:00:00\" (white)", Phone.Shown(output, "display1"));

            // Because stopwatchAtLaunch is now ticked, the second run opens on the stopwatch
            // pivot. It also reapplies the lock-screen setting on start.
            output = Phone.Run(data, "show; tap settings; show");
            Assert.Contains("  pivot: timers [stopwatch] news about settings", output);
            Assert.Contains("phone: lock screen disabled", output);
            // soundCheckBox was never tapped, so its [x] is its default.
            foreach (var box in new[] { "disableLockscreenCheckBox: \"disable lockscreen\" [x]", "stopwatchAtLaunch: \"stopwatch at launch\" [x]",
                "numbersColor: \"accent color for numbers\" [ ]", "disableMessages: \"disable messages\" [x]", "soundCheckBox: \"sound\" [x]" })
                Assert.Contains("  " + box + "\n", output);
        }

        [Fact]
        public void RunUnderLockscreenQuitsOnOkOnly()
        {
            var data = Phone.NewData();
            // The first start's "ok" leaves run-under-lockscreen ticked. Each tap of the box
            // warns, "cancel" carries on with the app still running, and the final "ok" ends it.
            var output = Phone.Run(data, "ok; ok; tap settings; tap runUnderLockscreenCheckBox; cancel; show; tap runUnderLockscreenCheckBox; ok; show");
            Assert.Contains("message box: WARNING\n  The timers will no longer run under the lock screen.", output);
            Assert.Contains("message box: WARNING\n  The timers will keep running under the lock screen.", output);
            Assert.Contains("> cancel\n> show\n", output);
            // Quitting is done by throwing QuitException, which the phone reports as an unhandled
            // exception, so the output must end right there.
            Assert.EndsWith("> ok\napp ended by unhandled exception: SuperTimer2.App+QuitException: Exception of type 'SuperTimer2.App+QuitException' was thrown.\n", output);

            output = Phone.Run(data, "tap settings; show");
            // The choice made before quitting is reapplied to the phone on the next start and
            // shows as ticked.
            Assert.Contains("phone: running under the lock screen on", output);
            Assert.Equal("runUnderLockscreenCheckBox: \"run under lockscreen\" [x]", Phone.Shown(output, "runUnderLockscreenCheckBox"));
        }

        [Fact]
        public void AboutButtonsFaqAndBuy()
        {
            // Each about button logs the task it launches. faqButton opens the FAQ page, and back
            // returns to the about pivot item.
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart
                + "tap buyST; tap about; tap contactMe; tap rateThisApp; tap twitterButton; tap facebookButton; tap translateButton; "
                + "tap faqButton; show; back; show");
            Assert.Contains("MarketplaceDetailTask:\n  ContentIdentifier: 00000000-0000-0000-0000-000000000000\n  ContentType: Applications", output);
            Assert.Contains("EmailComposeTask:\n  To: support@timer-news.example\n  Subject: SuperTimer v. 2.25.1: ", output);
            Assert.Contains("MarketplaceReviewTask:", output);
            Assert.Contains("WebBrowserTask:\n  Uri: https://timer-news.example/twitter", output);
            Assert.Contains("WebBrowserTask:\n  Uri: https://timer-news.example/facebook", output);
            Assert.Contains("WebBrowserTask:\n  Uri: http://timer-news.example/translate/", output);
            Assert.Contains("page faq\n  pageTitle: \"FAQ\"\n  question1: ", output);
            Assert.Equal("pivot: timers stopwatch news [about] settings", Phone.Shown(output, "pivot"));
        }
    }
}
