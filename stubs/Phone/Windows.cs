// Stand-in for the phone's Silverlight runtime (System.Windows): the elements, events and
// application model that the app's code and XAML use. Nothing is rendered; PhoneStandIn.Device
// prints what the screen shows.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using PhoneStandIn;

namespace System.Windows
{
    /// <summary>
    /// Touch raises an element's mouse-down, click, tap and mouse-leave in that order, FindName
    /// walks up the Parent chain through the name tables, and a DispatcherTimer joins Device.Timers
    /// on Start and leaves it on Stop.
    /// </summary>
    public enum Visibility { Visible, Collapsed }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2 }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs { }

    public class DependencyObject { }

    public class UIElement : DependencyObject
    {
        public UIElement() { Opacity = 1; IsHitTestVisible = true; }
        public double Opacity { get; set; }
        public Visibility Visibility { get; set; }
        public bool IsHitTestVisible { get; set; }
        public DependencyObject Parent { get; internal set; }
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseEventHandler MouseLeave;
        public event EventHandler<GestureEventArgs> Tap;

        internal virtual IEnumerable Kids { get { return new object[0]; } }

        /// <summary>What a finger raises: down, the click, the tap, the leave.</summary>
        internal void Touch()
        {
            if (MouseLeftButtonDown != null) MouseLeftButtonDown(this, new MouseButtonEventArgs());
            OnClick();
            if (Tap != null) Tap(this, new GestureEventArgs());
            if (MouseLeave != null) MouseLeave(this, new MouseEventArgs());
        }

        internal virtual void OnClick() { }

        /// <summary>The state that the screen shows, or null when there is nothing to read.</summary>
        internal virtual string Describe() { return null; }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public object DataContext { get; set; }
        public event RoutedEventHandler Loaded;
        public event EventHandler LayoutUpdated;
        internal Dictionary<string, object> NameScope;

        public object FindName(string name)
        {
            for (DependencyObject e = this; e != null; e = (e as UIElement)?.Parent)
            {
                object found;
                var scope = (e as FrameworkElement)?.NameScope;
                if (scope != null && scope.TryGetValue(name, out found)) return found;
            }
            return null;
        }

        internal void RaiseLoaded() { if (Loaded != null) Loaded(this, new RoutedEventArgs()); }

        internal void RaiseLayoutUpdated() { if (LayoutUpdated != null) LayoutUpdated(this, EventArgs.Empty); }
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception e) { ExceptionObject = e; }
        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            Host = new SilverlightHost();
            ApplicationLifetimeObjects = new List<object>();
            // The phone's dark theme.
            Resources = new ResourceDictionary
            {
                { "PhoneBackgroundColor", Colors.Black },
                { "PhoneContrastBackgroundColor", Colors.White },
                { "PhoneAccentColor", Color.FromArgb(255, 27, 161, 226) },
            };
        }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; private set; }
        public IList ApplicationLifetimeObjects { get; private set; }
        public SilverlightHost Host { get; private set; }
        public UIElement RootVisual { get; set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, resourceLocator);
        }

        internal bool Handles(Exception e)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(e);
            if (UnhandledException != null) UnhandledException(this, args);
            return args.Handled;
        }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return Device.AskMessageBox(messageBoxText, caption, button);
        }
    }
}

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost() { Settings = new Settings(); }
        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Input
{
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseEventArgs : RoutedEventArgs { }

    public class MouseButtonEventArgs : MouseEventArgs { }

    public class GestureEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Media
{
    public struct Color
    {
        /// <summary>
        /// A, R, G and B are plain public fields in this stub; in Silverlight they are properties.
        /// </summary>
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public static bool operator ==(Color x, Color y) { return x.Equals(y); }
        public static bool operator !=(Color x, Color y) { return !x.Equals(y); }
        public override bool Equals(object o) { return o is Color c && c.A == A && c.R == R && c.G == G && c.B == B; }
        public override int GetHashCode() { return (A << 24) | (R << 16) | (G << 8) | B; }
        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    public static class Colors
    {
        /// <summary>
        /// Only four named colors exist in this stub; Silverlight's Colors also has Blue, Green,
        /// Transparent and others.
        /// </summary>
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
    }

    public class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString()
        {
            var name = typeof(Colors).GetProperties().FirstOrDefault(p => (Color)p.GetValue(null) == Color);
            if (Color == (Color)Application.Current.Resources["PhoneAccentColor"]) return "accent";
            return name != null ? name.Name.ToLower() : Color.ToString();
        }
    }

    public class ImageSource : DependencyObject { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
        public override string ToString() { return UriSource == null ? "" : UriSource.OriginalString; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>Ticks on the phone's one UI thread (PhoneStandIn.Device).</summary>
    public class DispatcherTimer
    {
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;
        public bool IsEnabled { get; private set; }
        internal DateTime Due;

        public void Start()
        {
            IsEnabled = true;
            Schedule();
            if (!Device.Timers.Contains(this)) Device.Timers.Add(this);
        }

        public void Stop()
        {
            IsEnabled = false;
            Device.Timers.Remove(this);
        }

        // The phone's UI thread redraws about 60 times a second; a shorter interval ticks at that pace.
        void Schedule() { Due = DateTime.Now + (Interval.TotalMilliseconds < 16 ? TimeSpan.FromMilliseconds(16) : Interval); }

        internal void Fire()
        {
            Schedule();
            if (Tick != null) Tick(this, EventArgs.Empty);
        }
    }
}
