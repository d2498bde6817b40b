using System.Windows.Navigation;

namespace SuperTimer2
{
    /// <summary>
    /// Opened by timer 2's tile: MainPage starts that timer's default (asking first when it runs).
    /// </summary>
    public partial class timer2R : SecondaryTilePage
    {
        public timer2R()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            MainPage.Variables.comingFromSecondaryTile = true;
            MainPage.Variables.autoStartTimer = 2;

            GoToMainPage();
        }
    }
}
