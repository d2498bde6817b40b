using System;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

using GestureEventArgs = System.Windows.Input.GestureEventArgs;

namespace SuperTimer2
{
    /// <summary>
    /// Picks the icon of the tile of MainPage.Variables.choosenTimer (4 is the stopwatch). The icon
    /// named n is stored as its number under "iconN" or "iconS"; MainPage shows it, and updates the
    /// pinned tiles, when it is loaded again.
    /// </summary>
    public partial class PickIcon : PhoneApplicationPage
    {
        public PickIcon()
        {
            InitializeComponent();

            if (MainPage.Variables.choosenTimer == 4)
            {
                pageTitle.Text = AppResources.PickAnIcon;
            }
            else
            {
                pageTitle.Text = AppResources.ChooseAnIconFor + " " + AppResources.TIMER + " " + MainPage.Variables.choosenTimer;
            }
        }

        private void icon_Tap(object sender, GestureEventArgs e)
        {
            int icon = Int32.Parse(((Image)sender).Name.Substring("icon".Length));

            if (MainPage.Variables.choosenTimer == 4)
            {
                MainPage.Variables.appSettings["iconS"] = icon;
            }
            else
            {
                MainPage.Variables.appSettings["icon" + MainPage.Variables.choosenTimer] = icon;
            }

            NavigationService.GoBack();
        }
    }
}
