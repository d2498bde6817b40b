/*
 * Checks that a running timer outlives the app. Closing or leaving hands timer 1 to an alarm that
 * carries its label and sound. The next start or resume removes that alarm and shows the timer
 * still counting. Runs share one data folder, so what the app saves on exit is read back by the
 * next run.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class LifecycleTests
    {
        /// <summary>
        /// Labels timer 1 "tea", sets it to one minute and starts it, so under a minute remains
        /// when the script goes on.
        /// </summary>
        const string RunTea = "tap mbutton1; type customMessageBox tea; tap okSettings; tap display1; pick 00:01:00; tap start1; wait 0.5; ";

        [Fact]
        public void ClosingHandsTheTimerToAnAlarmAndTheNextStartResumesIt()
        {
            var data = Phone.NewData();
            var output = Phone.Run(data, Phone.FirstStart + RunTea + "back");
            Assert.Matches(@"alarm added: timer1 at \d\d:\d\d:\d\d, ""tea"", Alarms/0.wav\napp closed", output);
            // Only timer 1 was started, so no alarm may appear for timer 2.
            Assert.DoesNotContain("alarm added: timer2", output);

            output = Phone.Run(data, "wait 0.5; show");
            Assert.Contains("alarm removed: timer1", output);
            Assert.Matches("display1: \"00:00:5.\"", Phone.Shown(output, "display1"));
            Assert.Equal("start1: image pause.png", Phone.Shown(output, "start1"));

            // A day or more left (the phone's clock was set back) resumes too.
            var settings = data + "/settings.txt";
            // Moves the stored suspend1 moment, kept URI-escaped in round-trip "o" format, a day
            // and an hour into the future; the next start must neither throw nor stop timer 1.
            File.WriteAllText(settings, Regex.Replace(File.ReadAllText(settings), @"suspend1\tDateTime\t.*",
                "suspend1\tDateTime\t" + Uri.EscapeDataString(DateTime.Now.AddDays(1).AddHours(1).ToString("o"))));
            output = Phone.Run(data, "show");
            Assert.DoesNotContain("exception", output);
            Assert.Equal("start1: image pause.png", Phone.Shown(output, "start1"));
        }

        [Fact]
        public void LeavingAndComingBackAddsAndRemovesTheAlarm()
        {
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart + RunTea
                + "tap settings; tap soundCheckBox; tap stopwatchToggle; tap stopWatch; tap startStopW; start; show; resume; show");
            Assert.Contains("alarm added: timer1 at ", output);
            Assert.Contains("\"tea\", Alarms/mute.wav", output);
            Assert.Contains("tile updated: /stopwatch.xaml \"Stopwatch(ON)\"", output);
            Assert.Contains("Start screen, tiles:\n  / \"\" \n  /stopwatch.xaml \"Stopwatch(ON)\"", output);
            Assert.Contains("> resume\nalarm removed: timer1\n", output);
            Assert.Equal("pivot: timers [stopwatch] news about settings", Phone.Shown(output, "pivot"));
        }
    }
}
