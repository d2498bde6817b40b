/*
 * These tests play scripted sessions of the countdown app through Phone.Run and check the text it
 * returns. Slices of that text, cut at script steps such as "> wait 1.2", isolate one moment of a
 * session. Phone.Shown gives one element's described state from a run.
 */
using Xunit;

namespace Tests
{
    public class CountdownTests
    {
        [Fact]
        public void CountsDownPausesResumesAndStops()
        {
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart
                + "tap display1; pick 00:00:05; tap start1; wait 2.5; show; tap display1; "
                + "tap start1; wait 1.2; show; tap start1; wait 0.5; tap stop1; show");
            // The output is cut at the "> tap display1" that follows "wait 2.5", so only the
            // running phase before the second tap on display1 is checked.
            var running = output.Substring(0, output.IndexOf("> tap display1", output.IndexOf("wait 2.5")));
            Assert.Contains("  display1: \"00:00:03\" (accent)", running);
            // A picked duration runs one second longer than shown.
            Assert.Matches(@"  progress1: [\d.]+/6\n", running);
            // The display refuses taps while its timer runs.
            Assert.Contains("tap display1: does not take taps", output);
            // After the second tap on start1 the timer is paused, so 1.2 s later the display still
            // reads 00:00:03 and start1 shows the play image again.
            var paused = output.Substring(output.IndexOf("> wait 1.2"));
            Assert.Contains("  display1: \"00:00:03\" (accent)", paused);
            Assert.Contains("  start1: image play.png", paused);
            // After it resumes for 0.5 s, tapping stop1 resets the display to zero.
            Assert.Equal("display1: \"00:00:00\" (accent)", Phone.Shown(output, "display1"));
            // The timer was stopped before reaching zero, so it never vibrates.
            Assert.DoesNotContain("vibration:", output);
        }

        [Fact]
        public void AlarmAtZeroVibratesAndFlashesUntilTapped()
        {
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart
                + "tap display1; pick 00:00:01; tap start1; wait 2.5; show; tap display1; show");
            // The 1 s pick runs for 2 s, so the 2.5 s wait passes zero and raises the alarm.
            Assert.Contains("vibration: 3 s", output);
            Assert.Contains("  running: T1Flash", output);
            // In the last show, after display1 is tapped, the flash animation no longer runs.
            Assert.DoesNotContain("running: T1Flash", output.Substring(output.LastIndexOf("> show")));
        }

        [Fact]
        public void NoAlarmAfterStopNorVibrationWhenItIsOff()
        {
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart
                + "tap display3; pick 00:00:01; tap start3; wait 0.5; tap stop3; wait 2; show; "
                + "tap settings; tap vibrationCheckBox; tap timers; tap display2; pick 00:00:01; tap start2; wait 2.5; show");
            // Timer 3 was stopped after 0.5 s of its 2 s, so no flash appears before the settings
            // step.
            var stopped = output.Substring(0, output.IndexOf("> tap settings"));
            Assert.DoesNotContain("running: T3Flash", stopped);
            // Tapping vibrationCheckBox turns vibration off, so timer 2 flashes at zero but
            // nothing vibrates.
            Assert.DoesNotContain("vibration:", output);
            Assert.Contains("  running: T2Flash", output);
        }

        [Fact]
        public void SettingsPanelSetsTheDefaultThatItsButtonStarts()
        {
            var data = Phone.NewData();
            var output = Phone.Run(data, Phone.FirstStart
                + "tap mbutton1; tap customTSpicker; pick 00:00:03; tap startOnClick; tap soundChooser; pick sound 3; "
                + "tap previewSound; tap previewStop; type customMessageBox tea; tap okSettings; wait 0.5; show");
            Assert.Equal("default1: \"START DEFAULT 00:00:03\"", Phone.Shown(output, "default1"));
            // Picking "sound 3" is stored as 2, which is the zero-based index of the third sound.
            Assert.Contains("T1soundChoosen\tInt32\t2", System.IO.File.ReadAllText(data + "/settings.txt"));
            Assert.Contains("customMessage1\tString\ttea", System.IO.File.ReadAllText(data + "/settings.txt"));

            // The second run reuses the same data folder without FirstStart, so the saved default
            // and startOnClick are still set and default1 starts the timer at once.
            output = Phone.Run(data, "show; tap default1; wait 1.5; show");
            Assert.Contains("  default1: \"START DEFAULT 00:00:03\"", output);
            Assert.Equal("display1: \"00:00:02\" (accent)", Phone.Shown(output, "display1"));
            Assert.Equal("start1: image pause.png", Phone.Shown(output, "start1"));
        }

        [Fact]
        public void DefaultWithoutStartOnClickOnlyLoadsAndNoDefaultOnlyWarns()
        {
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart
                + "tap default2; ok; tap mbutton3; tap customTSpicker; pick 00:02:00; back; wait 0.5; tap default3; show");
            Assert.Contains("message box: WARNING\n  No default timespan is set", output);
            Assert.Equal("display2: \"00:00:00\" (accent)", Phone.Shown(output, "display2"));
            Assert.Equal("default3: \"SET DEFAULT 00:02:00\"", Phone.Shown(output, "default3"));
            Assert.Equal("display3: \"00:02:00\" (accent)", Phone.Shown(output, "display3"));
            Assert.Equal("start3: image play.png", Phone.Shown(output, "start3"));
        }
    }
}
