using System.Windows.Navigation;

namespace SuperTimer2
{
    /// <summary>
    /// Opened by timer 1's tile: MainPage starts that timer's default (asking first when it runs).
    /// </summary>
    public partial class timer1R : SecondaryTilePage
    {
        public timer1R()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            MainPage.Variables.comingFromSecondaryTile = true;
            MainPage.Variables.autoStartTimer = 1;

            GoToMainPage();
        }
    }
}
