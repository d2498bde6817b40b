// Stand-in for the phone itself: its one UI thread, the touch screen and keys (one line of
// standard input each, see the README), what the screen shows (`show`), the app's lifecycle and
// the phone's data folder (PHONE_DATA).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Coding4Fun.Phone.Controls.Toolkit;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneStandIn
{
    public static class Device
    {
        internal static readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();
        internal static PhoneApplicationFrame Frame;
        internal static Control OpenPicker;
        internal static ContextMenu OpenMenu;
        static readonly Queue<Action> posted = new Queue<Action>();
        static readonly BlockingCollection<string> input = new BlockingCollection<string>();
        static readonly AutoResetEvent wake = new AutoResetEvent(false);
        static bool inBackground;

        /// <summary>Starts the app as the phone does and runs it until Back leaves it or the input ends.</summary>
        public static void Run(Func<Application> createApp, string startPage)
        {
            SynchronizationContext.SetSynchronizationContext(new LoopContext());
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) { input.Add(line); wake.Set(); }
                input.CompleteAdding();
                wake.Set();
            }) { IsBackground = true }.Start();

            Guard(() =>
            {
                createApp();
                PhoneApplicationService.Current.RaiseLaunching();
                Frame.Navigate(new Uri(startPage ?? "/MainPage.xaml", UriKind.Relative));
            });
            while (true)
            {
                Pump();
                string line;
                if (input.TryTake(out line))
                {
                    Print("> " + line);
                    Guard(() => Handle(line.Trim()));
                    Guard(Layout);
                }
                else if (input.IsCompleted) Exit("phone switched off", 0);
                else wake.WaitOne(NextDue());
            }
        }

        internal static void Print(string text) { Console.WriteLine(text); }

        internal static void Post(Action action)
        {
            lock (posted) posted.Enqueue(action);
            wake.Set();
        }

        static void Exit(string why, int code)
        {
            Print(why);
            Console.Out.Flush();
            Environment.Exit(code);
        }

        /// <summary>An exception that the app's UnhandledException does not handle ends the app.</summary>
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var error = e is TargetInvocationException ? e.InnerException : e;
                if (!Application.Current.Handles(error)) Exit("app ended by unhandled exception: " + error.GetType().FullName + ": " + error.Message, 1);
            }
        }

        /// <summary>Runs what was posted and the timers that are due, raising LayoutUpdated after each round.</summary>
        static void Pump()
        {
            for (var worked = true; worked;)
            {
                worked = false;
                while (true)
                {
                    Action action;
                    lock (posted) action = posted.Count > 0 ? posted.Dequeue() : null;
                    if (action == null) break;
                    Guard(action);
                    worked = true;
                }
                foreach (var timer in Timers.ToList())
                {
                    if (inBackground || !timer.IsEnabled || timer.Due > DateTime.Now) continue;
                    Guard(timer.Fire);
                    worked = true;
                }
                if (worked) Guard(Layout);
            }
        }

        static TimeSpan NextDue()
        {
            var next = TimeSpan.FromSeconds(1);
            foreach (var timer in inBackground ? new List<DispatcherTimer>() : Timers.ToList())
                if (timer.Due - DateTime.Now < next) next = timer.Due - DateTime.Now;
            return next < TimeSpan.Zero ? TimeSpan.Zero : next;
        }

        static PhoneApplicationPage Page { get { return Frame.Content as PhoneApplicationPage; } }

        static IEnumerable<UIElement> All(UIElement element)
        {
            return new[] { element }.Concat(element.Kids.OfType<UIElement>().SelectMany(All));
        }

        static void Layout()
        {
            if (Page != null) foreach (var element in All(Page).OfType<FrameworkElement>().ToList()) element.RaiseLayoutUpdated();
        }

        static void Handle(string line)
        {
            var words = line.Split(new[] { ' ' }, 2);
            var rest = words.Length > 1 ? words[1] : "";
            if (inBackground && words[0] != "resume" && words[0] != "wait" && words[0] != "show")
            {
                Print("the app is in the background (resume brings it back)");
                return;
            }
            switch (words[0])
            {
                case "tap": Tap(rest); break;
                case "pick": Pick(rest); break;
                case "type":
                    var text = rest.Split(new[] { ' ' }, 2);
                    ((TextBox)Page.FindName(text[0])).Text = text.Length > 1 ? text[1] : "";
                    break;
                case "back": Back(); break;
                // On the phone, leaving with Start also calls the current page's OnNavigatedFrom,
                // and returning calls its OnNavigatedTo; here start raises only Deactivated and
                // resume raises only Activated, so page code that runs in those overrides is not
                // exercised.
                case "start":
                    PhoneApplicationService.Current.RaiseDeactivated();
                    inBackground = true;
                    break;
                case "resume":
                    inBackground = false;
                    PhoneApplicationService.Current.RaiseActivated();
                    break;
                case "wait": Wait(double.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "show": Show(); break;
                case "": break;
                default: Print("unknown input: " + line); break;
            }
        }

        static void Wait(double seconds)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                Pump();
                var left = until - DateTime.Now;
                var next = NextDue();
                if (left > TimeSpan.Zero) wake.WaitOne(next < left ? next : left);
            }
        }

        static void Tap(string name)
        {
            var item = OpenMenu == null ? null : OpenMenu.Items.OfType<MenuItem>().FirstOrDefault(i => i.Header + "" == name);
            if (item != null)
            {
                OpenMenu.IsOpen = false;
                item.Touch();
                return;
            }
            var target = Page.FindName(name);
            var button = target as ApplicationBarIconButton;
            if (button != null && Page.ApplicationBar.IsVisible && button.IsEnabled)
            {
                button.RaiseClick();
                return;
            }
            var element = target as UIElement;
            var why = element == null ? "nothing there" : Unreachable(element);
            if (why != null)
            {
                Print("tap " + name + ": " + why);
                return;
            }
            var pivotItem = element as PivotItem;
            if (pivotItem != null)
            {
                var pivot = (Pivot)pivotItem.Parent;
                if (pivot is LockablePivot && ((LockablePivot)pivot).IsLocked) Print("tap " + name + ": the pivot is locked");
                else pivot.SelectedIndex = pivot.Items.IndexOf(pivotItem);
                return;
            }
            element.Touch();
        }

        static string Unreachable(UIElement element)
        {
            for (var e = element; e != null; e = e.Parent as UIElement)
            {
                if (e.Visibility == Visibility.Collapsed) return "collapsed";
                if (!e.IsHitTestVisible) return "does not take taps";
                if (e is Control && !((Control)e).IsEnabled) return "disabled";
                if (e is PivotItem && e != element && ((Pivot)e.Parent).SelectedItem != e) return "on another pivot page";
            }
            return null;
        }

        static void Pick(string value)
        {
            var picker = OpenPicker;
            OpenPicker = null;
            if (picker is TimeSpanPicker) ((TimeSpanPicker)picker).Value = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
            else if (picker is ListPicker)
            {
                var list = (ListPicker)picker;
                var index = list.Items.Cast<object>().Select(Selector.Text).ToList().IndexOf(value);
                list.SelectedIndex = index >= 0 ? index : int.Parse(value, CultureInfo.InvariantCulture);
            }
            else Print("no picker is open");
        }

        static void Back()
        {
            if (OpenPicker != null)
            {
                OpenPicker = null;
                return;
            }
            if (Page.BackKey()) return;
            if (Frame.CanGoBack)
            {
                Frame.GoBack();
                return;
            }
            PhoneApplicationService.Current.RaiseClosing();
            Exit("app closed", 0);
        }

        internal static MessageBoxResult AskMessageBox(string text, string caption, MessageBoxButton button)
        {
            var box = "message box: " + caption + Environment.NewLine + "  " + text + Environment.NewLine + (button == MessageBoxButton.OK ? "  [ok]" : "  [ok] [cancel]");
            Print(box);
            while (true)
            {
                // On the phone, the Back key also dismisses an open message box; here only an ok
                // or cancel line closes it, and back is answered with a reminder.
                string line = null;
                if (!input.IsCompleted) try { line = input.Take(); } catch (InvalidOperationException) { }
                if (line == null) Exit("phone switched off", 0);
                Print("> " + line);
                var words = line.Trim().Split(' ');
                if (words[0] == "ok") return MessageBoxResult.OK;
                if (words[0] == "cancel") return MessageBoxResult.Cancel;
                if (words[0] == "wait") Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture)));
                else Print(words[0] == "show" ? box : "the message box is open: ok or cancel");
            }
        }

        static void Show()
        {
            if (inBackground)
            {
                Print("Start screen, tiles:" + string.Concat(ShellTile.Describe().Select(t => Environment.NewLine + "  " + t)));
                return;
            }
            Print("page " + Page.GetType().Name);
            Show(Page, 1);
            if (Page.ApplicationBar != null && Page.ApplicationBar.IsVisible)
                Print("  app bar: " + string.Join(", ", Page.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>().Select(b => b.Text)));
            if (OpenMenu != null) Print("  menu: " + string.Join(", ", OpenMenu.Items.OfType<MenuItem>().Select(i => i.Header)));
            var time = OpenPicker as TimeSpanPicker;
            if (time != null) Print("  picker open: " + time.DialogTitle + " " + time.Describe());
            if (OpenPicker is ListPicker) Print("  picker open: " + string.Join(", ", ((ListPicker)OpenPicker).Items.Cast<object>().Select(Selector.Text)));
            foreach (var state in Page.NameScope.Where(n => n.Value is VisualState && ((VisualState)n.Value).Storyboard.IsRunning))
                Print("  running: " + state.Key);
        }

        /// <summary>Each element that can be seen, with its name and state.</summary>
        static void Show(UIElement element, double opacity)
        {
            opacity *= element.Opacity;
            if (element.Visibility == Visibility.Collapsed || opacity <= 0) return;
            if (element is PivotItem && ((Pivot)element.Parent).SelectedItem != element) return;
            var named = element as FrameworkElement;
            var state = element.Describe();
            if (named != null && !string.IsNullOrEmpty(named.Name) && state != null)
            {
                var control = element as Control;
                Print("  " + named.Name + ": " + (state ?? element.GetType().Name) + (control != null && !control.IsEnabled ? " (disabled)" : "")
                    + (opacity < 1 ? " (opacity " + opacity.ToString("0.##", CultureInfo.InvariantCulture) + ")" : ""));
            }
            foreach (var kid in element.Kids.OfType<UIElement>()) Show(kid, opacity);
        }

        sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { Device.Post(() => d(state)); }
            public override SynchronizationContext CreateCopy() { return this; }
        }
    }

    /// <summary>The phone's data folder, PHONE_DATA (default: phone-data in the current folder).</summary>
    internal static class Storage
    {
        static string Path(string name)
        {
            var folder = Environment.GetEnvironmentVariable("PHONE_DATA");
            if (string.IsNullOrEmpty(folder)) folder = "phone-data";
            Directory.CreateDirectory(folder);
            return System.IO.Path.Combine(folder, name);
        }

        public static IEnumerable<string[]> Read(string name)
        {
            var path = Path(name);
            if (!File.Exists(path)) return new List<string[]>();
            return File.ReadAllLines(path).Select(l => l.Split('\t').Select(Uri.UnescapeDataString).ToArray()).ToList();
        }

        public static void Write(string name, IEnumerable<string[]> rows)
        {
            File.WriteAllLines(Path(name), rows.ToList().Select(r => string.Join("\t", r.Select(Uri.EscapeDataString))));
        }
    }
}
