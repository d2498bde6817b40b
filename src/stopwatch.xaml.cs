using System.Windows.Navigation;

namespace SuperTimer2
{
    /// <summary>
    /// Opened by the stopwatch tile: MainPage shows its stopwatch page.
    /// </summary>
    public partial class stopwatch : SecondaryTilePage
    {
        public stopwatch()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            MainPage.Variables.askingForStopwatch = true;

            GoToMainPage();
        }
    }
}
