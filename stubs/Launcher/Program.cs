// Stand-in for the phone's app host: starts the app on the phone stand-in, at /MainPage.xaml or at
// the page of a tile given as the argument (as when that tile is tapped), and reads the touch
// screen from standard input.
using System.Linq;

PhoneStandIn.Device.Run(() => new SuperTimer2.App(), args.FirstOrDefault());
