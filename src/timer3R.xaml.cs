using System.Windows.Navigation;

namespace SuperTimer2
{
    /// <summary>
    /// Opened by timer 3's tile: MainPage starts that timer's default (asking first when it runs).
    /// </summary>
    public partial class timer3R : SecondaryTilePage
    {
        public timer3R()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            MainPage.Variables.comingFromSecondaryTile = true;
            MainPage.Variables.autoStartTimer = 3;

            GoToMainPage();
        }
    }
}
