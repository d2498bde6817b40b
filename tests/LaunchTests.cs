/*
 * Runs the app twice on one data folder to check that the first start's two prompts appear only on
 * that run, and that the answer given there is kept for later runs.
 */
using Xunit;

namespace Tests
{
    public class LaunchTests
    {
        [Fact]
        public void FirstStartAsksOnceAndKeepsTheAnswer()
        {
            var data = Phone.NewData();
            // Answering "cancel" to the lock-screen prompt is why the second run's settings show
            // that checkbox unticked.
            var first = Phone.Run(data, "cancel; ok; show; tap stopWatch; show; back");
            Assert.Contains("message box: RUN UNDER LOCKSCREEN", first);
            Assert.Contains("message box: WARNING", first);
            Assert.Contains("  display1: \"00:00:00\" (accent)", first);
            Assert.Contains("  buyST: \"buy full version\"", first);
            Assert.Equal("startStopW: image play.png", Phone.Shown(first, "startStopW"));
            Assert.EndsWith("app closed\n", first);

            var second = Phone.Run(data, "tap settings; show; back");
            Assert.DoesNotContain("message box", second);
            Assert.Equal("runUnderLockscreenCheckBox: \"run under lockscreen\" [ ]", Phone.Shown(second, "runUnderLockscreenCheckBox"));
        }
    }
}
