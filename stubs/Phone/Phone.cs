// Stand-in for the phone's own libraries (Microsoft.Phone, the phone toolkit, Coding4Fun, the ad
// control, the vibrator, isolated storage): the members the app uses. Tiles, alarms and settings
// are kept in the phone's data folder; tasks, tiles, alarms and the vibrator print what they do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using PhoneStandIn;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public NavigationService NavigationService { get; internal set; }
        public IApplicationBar ApplicationBar { get; set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }

        internal void NavigatedTo(NavigationEventArgs e) { OnNavigatedTo(e); }

        /// <summary>Raises BackKeyPress; true when the page cancelled it.</summary>
        internal bool BackKey()
        {
            var args = new CancelEventArgs();
            if (BackKeyPress != null) BackKeyPress(this, args);
            return args.Cancel;
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly List<Tuple<Uri, PhoneApplicationPage>> pages = new List<Tuple<Uri, PhoneApplicationPage>>();
        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;

        public PhoneApplicationFrame() { if (Device.Frame == null) Device.Frame = this; }

        public bool CanGoBack { get { return pages.Count > 1; } }

        /// <summary>As on the phone, the page is shown after the current handler has returned.</summary>
        public bool Navigate(Uri source)
        {
            Device.Post(() =>
            {
                PhoneApplicationPage page;
                try
                {
                    page = Xaml.CreatePage(source);
                }
                catch (Exception e)
                {
                    var failed = new NavigationFailedEventArgs { Exception = e };
                    if (NavigationFailed != null) NavigationFailed(this, failed);
                    if (failed.Handled) return;
                    throw;
                }
                pages.Add(Tuple.Create(source, page));
                Enter(NavigationMode.New);
            });
            return true;
        }

        /// <summary>
        /// The phone's GoBack is asynchronous and throws InvalidOperationException when CanGoBack
        /// is false; here the previous page is entered before GoBack returns, and with one page
        /// left the call fails inside RemoveAt or Last instead.
        /// </summary>
        public void GoBack()
        {
            pages.RemoveAt(pages.Count - 1);
            Enter(NavigationMode.Back);
        }

        internal void RemoveBackEntry() { pages.RemoveAt(pages.Count - 2); }

        void Enter(NavigationMode mode)
        {
            var page = pages.Last().Item2;
            var args = new NavigationEventArgs(pages.Last().Item1, mode);
            page.NavigationService = new NavigationService(this);
            Content = page;
            if (Navigated != null) Navigated(this, args);
            page.NavigatedTo(args);
            page.RaiseLoaded();
        }
    }

    /// <summary>
    /// The toolkit's TransitionFrame animates page changes; this one adds nothing to
    /// PhoneApplicationFrame.
    /// </summary>
    public class TransitionFrame : PhoneApplicationFrame { }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class PivotItemEventArgs : EventArgs
    {
        public PivotItemEventArgs(PivotItem item) { Item = item; }
        public PivotItem Item { get; private set; }
    }

    public class Pivot : Selector
    {
        /// <summary>
        /// The real Pivot raises LoadedPivotItem for the first item when it loads; SelectFirst here
        /// sets the index without OnSelected, so the event comes only after a later change of
        /// SelectedIndex.
        /// </summary>
        public Pivot() { SelectFirst(); }
        public event EventHandler<PivotItemEventArgs> LoadedPivotItem;

        internal override string Describe()
        {
            return string.Join(" ", Items.Cast<PivotItem>().Select(i => i == SelectedItem ? "[" + i.Header + "]" : i.Header));
        }

        internal override void OnSelected()
        {
            if (LoadedPivotItem != null) LoadedPivotItem(this, new PivotItemEventArgs(SelectedItem as PivotItem));
        }
    }

    public class LockablePivot : Pivot
    {
        public bool IsLocked { get; set; }
    }

    /// <summary>A tap opens it; the phone's `pick` line chooses an entry.</summary>
    public class ListPicker : Selector
    {
        public ListPicker() { SelectFirst(); }
        internal override void OnClick() { Device.OpenPicker = this; }
        internal override string Describe() { return "\"" + Text(SelectedItem) + "\""; }
    }

    public class ListPickerItem : ContentControl { }

    public class ToggleSwitch : CheckBox
    {
        public object Header { get; set; }
        internal override string Describe() { return Header + (IsChecked == true ? " [on]" : " [off]"); }
    }

    public class ContextMenu : ItemsControl
    {
        public bool IsOpen
        {
            get { return Device.OpenMenu == this; }
            set { Device.OpenMenu = value ? this : Device.OpenMenu == this ? null : Device.OpenMenu; }
        }
    }

    public class MenuItem : Control
    {
        public object Header { get; set; }
        public event RoutedEventHandler Click;
        internal override void OnClick() { if (Click != null) Click(this, new RoutedEventArgs()); }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        IdleDetectionMode applicationIdle, userIdle;

        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public IdleDetectionMode ApplicationIdleDetectionMode
        {
            get { return applicationIdle; }
            set { if (value != applicationIdle) Device.Print("phone: running under the lock screen " + (value == IdleDetectionMode.Disabled ? "on" : "off")); applicationIdle = value; }
        }

        public IdleDetectionMode UserIdleDetectionMode
        {
            get { return userIdle; }
            set { if (value != userIdle) Device.Print("phone: lock screen " + (value == IdleDetectionMode.Disabled ? "disabled" : "enabled")); userIdle = value; }
        }

        internal void RaiseLaunching() { if (Launching != null) Launching(this, new LaunchingEventArgs()); }
        internal void RaiseClosing() { if (Closing != null) Closing(this, new ClosingEventArgs()); }
        internal void RaiseActivated() { if (Activated != null) Activated(this, new ActivatedEventArgs()); }
        internal void RaiseDeactivated() { if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs()); }
    }

    public interface IApplicationBar
    {
        bool IsVisible { get; set; }
        bool IsMenuEnabled { get; set; }
        IList Buttons { get; }
    }

    [System.Windows.Markup.ContentProperty("Buttons")]
    public class ApplicationBar : IApplicationBar
    {
        public ApplicationBar() { IsVisible = true; Buttons = new List<object>(); }
        public bool IsVisible { get; set; }
        public bool IsMenuEnabled { get; set; }
        public IList Buttons { get; private set; }
    }

    public class ApplicationBarIconButton
    {
        public ApplicationBarIconButton() { IsEnabled = true; }
        public Uri IconUri { get; set; }
        public string Text { get; set; }
        public bool IsEnabled { get; set; }
        public event EventHandler Click;
        internal void RaiseClick() { if (Click != null) Click(this, EventArgs.Empty); }
    }

    public abstract class ShellTileData
    {
        public string Title { get; set; }
    }

    public class StandardTileData : ShellTileData
    {
        public Uri BackgroundImage { get; set; }
    }

    /// <summary>The Start screen's tiles of this app; the first is the app's own tile ("/").</summary>
    public sealed class ShellTile
    {
        static List<ShellTile> tiles;
        string title, image;

        public Uri NavigationUri { get; private set; }

        static List<ShellTile> Tiles
        {
            get
            {
                if (tiles == null)
                {
                    tiles = Storage.Read("tiles.txt").Select(f => new ShellTile { NavigationUri = new Uri(f[0], UriKind.Relative), title = f[1], image = f[2] }).ToList();
                    if (tiles.Count == 0) tiles.Add(new ShellTile { NavigationUri = new Uri("/", UriKind.Relative), title = "", image = "" });
                }
                return tiles;
            }
        }

        public static IEnumerable<ShellTile> ActiveTiles { get { return Tiles.ToList(); } }

        /// <summary>
        /// The phone throws InvalidOperationException when a tile with the same NavigationUri is
        /// already pinned, and pinning sends the app to the Start screen; this stub adds a
        /// duplicate tile and the app stays in front.
        /// </summary>
        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            var tile = new ShellTile { NavigationUri = navigationUri, title = "", image = "" };
            Tiles.Add(tile);
            tile.Set(initialData, "pinned");
        }

        public void Update(ShellTileData data) { Set(data, "updated"); }

        public void Delete()
        {
            tiles.Remove(this);
            Save("unpinned");
        }

        void Set(ShellTileData data, string what)
        {
            title = data.Title ?? title;
            var standard = data as StandardTileData;
            if (standard != null && standard.BackgroundImage != null) image = standard.BackgroundImage.OriginalString;
            Save(what);
        }

        void Save(string what)
        {
            Storage.Write("tiles.txt", tiles.Select(t => new[] { t.NavigationUri.OriginalString, t.title, t.image }));
            Device.Print(string.Format("tile {0}: {1} \"{2}\" {3}", what, NavigationUri, title, image));
        }

        internal static IEnumerable<string> Describe() { return ActiveTiles.Select(t => t.NavigationUri + " \"" + t.title + "\" " + t.image); }
    }
}

namespace Microsoft.Phone.Scheduler
{
    public abstract class ScheduledAction
    {
        protected ScheduledAction(string name) { Name = name; }
        public string Name { get; private set; }
        public DateTime BeginTime { get; set; }
    }

    public abstract class ScheduledNotification : ScheduledAction
    {
        protected ScheduledNotification(string name) : base(name) { }
        public string Content { get; set; }
    }

    public sealed class Alarm : ScheduledNotification
    {
        public Alarm(string name) : base(name) { }
        public Uri Sound { get; set; }
    }

    /// <summary>The phone's alarms, kept in its data folder.</summary>
    public static class ScheduledActionService
    {
        static IEnumerable<string[]> All() { return Storage.Read("alarms.txt"); }

        public static ScheduledAction Find(string name)
        {
            return All().Where(f => f[0] == name).Select(f => new Alarm(f[0])
            {
                BeginTime = DateTime.Parse(f[1], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                Content = f[2],
                Sound = new Uri(f[3], UriKind.Relative),
            }).FirstOrDefault();
        }

        /// <summary>
        /// The phone rejects an alarm whose BeginTime has already passed and rings it at BeginTime;
        /// this stub stores any time and never rings or raises anything later.
        /// </summary>
        public static void Add(ScheduledAction action)
        {
            if (Find(action.Name) != null) throw new InvalidOperationException("BNS Error: The action name is already used");
            var alarm = (Alarm)action;
            Storage.Write("alarms.txt", All().Concat(new[] { new[] { alarm.Name, alarm.BeginTime.ToString("o"), alarm.Content ?? "", alarm.Sound.OriginalString } }));
            Device.Print(string.Format("alarm added: {0} at {1:HH:mm:ss}, \"{2}\", {3}", alarm.Name, alarm.BeginTime, alarm.Content, alarm.Sound));
        }

        public static void Remove(string name)
        {
            Storage.Write("alarms.txt", All().Where(f => f[0] != name));
            Device.Print("alarm removed: " + name);
        }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store's answer for this app: not bought, so a trial.</summary>
    public sealed class LicenseInformation
    {
        /// <summary>
        /// Fixed to true; on the phone the answer comes from the installed license and is false
        /// once the app is bought.
        /// </summary>
        public bool IsTrial() { return true; }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType { Applications }

    /// <summary>Each task prints what it would open, field by field.</summary>
    public abstract class Task
    {
        /// <summary>
        /// A launcher on the phone opens another app and deactivates this one; here it only prints,
        /// no Deactivated is raised and the page stays in front.
        /// </summary>
        public void Show()
        {
            Device.Print(GetType().Name + ":" + string.Concat(GetType().GetProperties().Select(p => Environment.NewLine + "  " + p.Name + ": " + p.GetValue(this))));
        }
    }

    public sealed class EmailComposeTask : Task
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public sealed class SmsComposeTask : Task
    {
        public string Body { get; set; }
    }

    public sealed class WebBrowserTask : Task
    {
        public Uri Uri { get; set; }
    }

    public sealed class MarketplaceReviewTask : Task { }

    public sealed class MarketplaceDetailTask : Task
    {
        public string ContentIdentifier { get; set; }
        public MarketplaceContentType ContentType { get; set; }
    }
}

namespace Microsoft.Devices
{
    public sealed class VibrateController
    {
        static readonly VibrateController vibrator = new VibrateController();
        public static VibrateController Default { get { return vibrator; } }
        /// <summary>
        /// The phone's Start throws ArgumentOutOfRangeException for a negative duration or one
        /// longer than five seconds; this one prints any duration.
        /// </summary>
        public void Start(TimeSpan duration) { Device.Print("vibration: " + duration.TotalSeconds + " s"); }
    }
}

namespace Microsoft.Advertising
{
    public class AdErrorEventArgs : EventArgs { }
}

namespace Microsoft.Advertising.Mobile.UI
{
    /// <summary>Shows no ad.</summary>
    public class AdControl : Control
    {
        public string ApplicationId { get; set; }
        public string AdUnitId { get; set; }
        /// <summary>
        /// The real control raises ErrorOccurred when it gets no ad; here it is never raised,
        /// although no ad is ever shown.
        /// </summary>
        public event EventHandler<Microsoft.Advertising.AdErrorEventArgs> ErrorOccurred;
        internal override string Describe() { return "(ad space, no ad)"; }
    }
}

namespace Coding4Fun.Phone.Controls
{
    public class RoundButton : Button
    {
        public ImageSource ImageSource { get; set; }
        internal override string Describe() { return "image " + ImageSource; }
    }
}

namespace Coding4Fun.Phone.Controls.Toolkit
{
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }
        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    /// <summary>A tap or OpenPicker opens it; the phone's `pick hh:mm:ss` line sets the value.</summary>
    public class TimeSpanPicker : Control
    {
        TimeSpan? value;
        public string DialogTitle { get; set; }
        public event EventHandler<ValueChangedEventArgs<TimeSpan>> ValueChanged;

        public TimeSpan? Value
        {
            get { return value; }
            set
            {
                var old = this.value;
                if (old == value) return;
                this.value = value;
                if (ValueChanged != null) ValueChanged(this, new ValueChangedEventArgs<TimeSpan>(old ?? TimeSpan.Zero, value ?? TimeSpan.Zero));
            }
        }

        public void OpenPicker() { Device.OpenPicker = this; }
        internal override void OnClick() { OpenPicker(); }
        internal override string Describe() { return value.HasValue ? value.Value.ToString(@"hh\:mm\:ss") : ""; }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>The app's settings, kept with their types in the phone's data folder.</summary>
    public sealed class IsolatedStorageSettings
    {
        static IsolatedStorageSettings settings;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// Values of these six types round-trip through the file; any other type is written by its
        /// name and Convert.ToString text but reads back as null after a restart, whereas the phone
        /// serializes any data-contract type.
        /// </summary>
        static readonly Type[] types = { typeof(int), typeof(double), typeof(bool), typeof(string), typeof(TimeSpan), typeof(DateTime) };

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (settings == null)
                {
                    settings = new IsolatedStorageSettings();
                    foreach (var f in Storage.Read("settings.txt"))
                    {
                        var type = types.FirstOrDefault(t => t.Name == f[1]);
                        settings.values[f[0]] = type == null ? null
                            : type == typeof(TimeSpan) ? TimeSpan.Parse(f[2], CultureInfo.InvariantCulture)
                            : type == typeof(DateTime) ? DateTime.Parse(f[2], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                            : Convert.ChangeType(f[2], type, CultureInfo.InvariantCulture);
                    }
                }
                return settings;
            }
        }

        public object this[string key]
        {
            get { return values[key]; }
            // The phone keeps a set value in memory until Save is called or the app closes or is
            // deactivated; this stub writes the whole file on each set and on each Add.
            set { values[key] = value; Save(); }
        }

        public bool Contains(string key) { return values.ContainsKey(key); }

        public void Add(string key, object value)
        {
            values.Add(key, value);
            Save();
        }

        public void Save()
        {
            Storage.Write("settings.txt", values.Select(v => new[] { v.Key, v.Value == null ? "null" : v.Value.GetType().Name,
                v.Value is DateTime ? ((DateTime)v.Value).ToString("o") : Convert.ToString(v.Value, CultureInfo.InvariantCulture) }));
        }
    }
}
