using System;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace SuperTimer2
{
    /// <summary>
    /// A page that a secondary tile opens. It only passes the tile's request on to MainPage through
    /// MainPage.Variables, and is then dropped from the back stack, so Back from MainPage leaves the
    /// app instead of returning here.
    /// </summary>
    public class SecondaryTilePage : PhoneApplicationPage
    {
        protected void GoToMainPage()
        {
            PhoneApplicationFrame frame = ((App)Application.Current).RootFrame;
            NavigatedEventHandler dropTilePage = null;
            dropTilePage = (sender, e) =>
            {
                frame.Navigated -= dropTilePage;
                NavigationService.RemoveBackEntry();
            };
            frame.Navigated += dropTilePage;

            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
    }
}
