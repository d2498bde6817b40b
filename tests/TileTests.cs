/*
 * Checks start-screen tiles: pinning timer 1 and the stopwatch from settings with a chosen icon,
 * and unpinning them on a later run. It also checks that launching a tile's page starts timer 1 or
 * opens the stopwatch, and that a tile asks before restarting a running timer 1.
 */
using Xunit;

namespace Tests
{
    public class TileTests
    {
        /// <summary>
        /// Gives timer 1 a four-second default, which appears in its tile title and is where a tile
        /// start begins.
        /// </summary>
        const string Default4 = "tap mbutton1; tap customTSpicker; pick 00:00:04; tap okSettings; wait 0.5; ";

        [Fact]
        public void PinsWithTheChosenIconAndUnpins()
        {
            var data = Phone.NewData();
            var output = Phone.Run(data, Phone.FirstStart + Default4
                + "tap settings; tap timer1Toggle; tap stopwatchToggle; tap icon1; show; tap icon2; show");
            Assert.Contains("tile pinned: /timer1R.xaml \"T1 00:00:04\" /Icons/0(173).png", output);
            Assert.Contains("tile pinned: /stopwatch.xaml \"Stopwatch\" /Icons/0(173).png", output);
            Assert.Contains("page PickIcon\n  pageTitle: \"choose an icon for TIMER 1\"", output);
            Assert.Contains("tile updated: /timer1R.xaml \"T1 00:00:04\" /Icons/2(173).png", output);
            Assert.Equal("icon1: image Icons/2.png", Phone.Shown(output, "icon1"));

            // The toggles come back "on" from the saved state, and tapping each one unpins its
            // tile.
            output = Phone.Run(data, "tap settings; show; tap timer1Toggle; tap stopwatchToggle; show");
            Assert.Contains("  timer1Toggle: timer 1 [on]\n", output);
            Assert.Contains("  stopwatchToggle: stopwatch [on]\n", output);
            Assert.Contains("tile unpinned: /timer1R.xaml", output);
            Assert.Contains("tile unpinned: /stopwatch.xaml", output);
            Assert.Equal("stopwatchToggle: stopwatch [off]", Phone.Shown(output, "stopwatchToggle"));
        }

        [Fact]
        public void TilesStartTheirTimerOrTheStopwatch()
        {
            var data = Phone.NewData();
            Phone.Run(data, Phone.FirstStart + Default4);
            // Starting from the four-second default, 1.5 seconds later 2.5 seconds remain, which
            // display1 shows as 00:00:03.
            var output = Phone.Run(data, "wait 1.5; show; back", "/timer1R.xaml");
            Assert.Equal("display1: \"00:00:03\" (accent)", Phone.Shown(output, "display1"));
            Assert.Equal("start1: image pause.png", Phone.Shown(output, "start1"));
            Assert.EndsWith("app closed\n", output);

            output = Phone.Run(data, "show", "/stopwatch.xaml");
            Assert.Equal("pivot: timers [stopwatch] news about settings", Phone.Shown(output, "pivot"));
        }

        [Fact]
        public void TileOfARunningTimerAsksBeforeRestarting()
        {
            var data = Phone.NewData();
            Phone.Run(data, Phone.FirstStart + Default4 + "tap display1; pick 00:01:00; tap start1; wait 0.5; back");
            // Timer 1 still runs from the earlier one-minute start. "cancel" keeps it at fifty-odd
            // seconds, while "ok" restarts it from four seconds, leaving 3.5 seconds after the
            // wait, shown as 00:00:04.
            var output = Phone.Run(data, "cancel; show; back", "/timer1R.xaml");
            Assert.Contains("message box: WARNING\n  Timer 1 is already running. Restart Timer 1?", output);
            Assert.Matches("display1: \"00:00:5.\"", Phone.Shown(output, "display1"));

            output = Phone.Run(data, "ok; wait 0.5; show", "/timer1R.xaml");
            Assert.Equal("display1: \"00:00:04\" (accent)", Phone.Shown(output, "display1"));
        }
    }
}
