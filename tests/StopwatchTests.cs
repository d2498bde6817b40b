/*
 * Drives the stopwatch through laps, pause, stop, resume, clearing and sending. It also checks the
 * order in which the back key closes the timer panel, the send menu and the app. List and button
 * state are read from the printed screens.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class StopwatchTests
    {
        [Fact]
        public void LapsStopClearAndSending()
        {
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart
                + "tap stopWatch; tap startStopW; wait 1; tap lapButton; wait 0.5; tap lapButton; tap stopStopW; tap lapButton; show; "
                + "tap sendLaps; tap e-mail; tap sendLaps; tap SMS; tap clearLapButton; cancel; tap clearLapButton; ok; show");
            var laps = output.Substring(output.IndexOf("> show"));
            // Lap 1 is taken at about 1 s and lap 2 about 0.5 s later. Each row shows its split,
            // with the running total in brackets. A lap tap after stopping adds the "last lap" and
            // "stopped at" rows, making four items.
            Assert.Matches(@"listLaps: 4 items\n      lap 1: 00:00:0\d\.\d{3} \(00:00:0\d\.\d{3}\)\n      lap 2: 00:00:00\.\d{3} \(00:00:01\.\d{3}\)\n"
                + @"      last lap: 00:00:00\.\d{3}\n      stopped at 00:00:01\.\d{3}\n", laps);
            // Strips the list indent from the four rows so the same text can be looked for in the
            // e-mail and SMS bodies.
            var body = Regex.Match(laps, @"      (lap 1.*\n.*\n.*\n.*)\n").Groups[1].Value.Replace("      ", "");
            Assert.Contains("EmailComposeTask:\n  To: \n  Subject: SuperTimer lap records ", output);
            Assert.Contains("  Body: \n" + body, output);
            Assert.Contains("SmsComposeTask:\n  Body: \n" + body, output);
            // The first clear was cancelled and the second confirmed, leaving no laps and the send
            // button disabled.
            Assert.Equal("listLaps: 0 items", Phone.Shown(output, "listLaps"));
            Assert.Equal("sendLaps: image send.png (disabled)", Phone.Shown(output, "sendLaps"));
        }

        [Fact]
        public void StartAfterStopClearsTheLapsButResumeKeepsThem()
        {
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart
                + "tap stopWatch; tap startStopW; tap lapButton; tap startStopW; tap startStopW; show; tap stopStopW; tap startStopW; show");
            var resumed = output.Substring(output.IndexOf("> show"));
            Assert.Contains("listLaps: 1 items", resumed);
            Assert.Equal("listLaps: 0 items", Phone.Shown(output, "listLaps"));
        }

        [Fact]
        public void BackClosesThePanelThenTheMenuAndAsksWhileRunning()
        {
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart
                + "tap mbutton1; back; wait 0.5; show; tap stopWatch; tap lapButton; tap startStopW; tap lapButton; tap startStopW; "
                + "tap sendLaps; back; show; tap startStopW; back; cancel; show; back; ok");
            var panelClosed = output.Substring(output.IndexOf("> show"));
            Assert.Contains("  display1: ", panelClosed);
            Assert.DoesNotContain("app bar", panelClosed.Substring(0, panelClosed.IndexOf("> tap")));
            Assert.DoesNotContain("  menu:", output);
            Assert.Contains("message box: WARNING\n  The stopwatch is running. Leave anyway?", output);
            Assert.Equal("startStopW: image pause.png", Phone.Shown(output, "startStopW"));
            Assert.EndsWith("> ok\napp closed\n", output);
        }
    }
}
