// Stand-in for Silverlight's controls, shapes, storyboards and page navigation: the members
// that the app uses, with the events raised as Silverlight raises them. Nothing is rendered.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using PhoneStandIn;

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>
    /// Unlike Silverlight's SelectionChangedEventArgs, which carries AddedItems and RemovedItems,
    /// this one is empty, so a handler here can't tell which items were selected or dropped.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs { }

    /// <summary>A list whose elements get the owner as their parent.</summary>
    public class PresentationFrameworkCollection<T> : Collection<T>
    {
        internal DependencyObject Owner;

        protected override void InsertItem(int index, T item)
        {
            // Silverlight throws when an element that already has a parent is added to a second
            // collection; this stub only reassigns Parent.
            var element = item as UIElement;
            if (element != null) element.Parent = Owner;
            base.InsertItem(index, item);
        }
    }

    public sealed class UIElementCollection : PresentationFrameworkCollection<UIElement> { }

    public sealed class ItemCollection : PresentationFrameworkCollection<object> { }

    public class Control : FrameworkElement
    {
        public Control() { IsEnabled = true; }
        public bool IsEnabled { get; set; }
        public Brush Foreground { get; set; }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        object content;

        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value is UIElement) ((UIElement)value).Parent = this;
            }
        }

        internal override IEnumerable Kids { get { return content is UIElement ? new[] { content } : new object[0]; } }
        internal override string Describe() { return content is string ? "\"" + content + "\"" : null; }
    }

    public class UserControl : ContentControl { }

    public class Page : UserControl { }

    public class ScrollViewer : ContentControl { }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;
        internal override void OnClick() { if (Click != null) Click(this, new RoutedEventArgs()); }
    }

    public class CheckBox : Button
    {
        bool? isChecked = false;
        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                // Setting IsChecked to null raises Unchecked here, whereas Silverlight raises
                // Indeterminate for null.
                var handler = value == true ? Checked : Unchecked;
                if (handler != null) handler(this, new RoutedEventArgs());
            }
        }

        internal override void OnClick()
        {
            IsChecked = IsChecked != true;
            base.OnClick();
        }

        internal override string Describe() { return (base.Describe() + (IsChecked == true ? " [x]" : " [ ]")).Trim(); }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection { Owner = this }; }
        public UIElementCollection Children { get; private set; }
        internal override IEnumerable Kids { get { return Children; } }
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public Brush Foreground { get; set; }
        internal override string Describe() { return "\"" + Text + "\"" + (Foreground != null ? " (" + Foreground + ")" : ""); }
    }

    public class TextBox : Control
    {
        public string Text { get; set; }
        internal override string Describe() { return "\"" + Text + "\""; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        internal override string Describe() { return "image " + Source; }
    }

    public class ProgressBar : Control
    {
        public ProgressBar() { Maximum = 100; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Value { get; set; }
        internal override string Describe() { return string.Format("{0:0.#}/{1:0.#}", Value, Maximum); }
    }

    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public ItemsControl() { Items = new ItemCollection { Owner = this }; }
        public ItemCollection Items { get; private set; }
        internal override IEnumerable Kids { get { return Items; } }
    }

    public class Selector : ItemsControl
    {
        int selectedIndex = -1;
        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // Any index is accepted and raises SelectionChanged here, even one past the last
                // item; Silverlight rejects an index outside the items.
                if (selectedIndex == value) return;
                selectedIndex = value;
                if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs());
                OnSelected();
            }
        }

        public object SelectedItem { get { return selectedIndex >= 0 && selectedIndex < Items.Count ? Items[selectedIndex] : null; } }

        internal virtual void OnSelected() { }

        internal void SelectFirst() { selectedIndex = 0; }

        internal static string Text(object item)
        {
            return item is ContentControl ? ((ContentControl)item).Content + "" : item + "";
        }
    }

    public class ListBox : Selector
    {
        internal override string Describe()
        {
            return Items.Count + " items" + string.Concat(Items.Cast<object>().Select(i => Environment.NewLine + "      " + Text(i)));
        }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}

namespace System.Windows
{
    [ContentProperty("States")]
    public class VisualStateGroup : DependencyObject
    {
        public VisualStateGroup() { States = new List<VisualState>(); }
        public IList States { get; private set; }
    }

    [ContentProperty("Storyboard")]
    public class VisualState : DependencyObject
    {
        public Media.Animation.Storyboard Storyboard { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline : DependencyObject
    {
        internal string TargetName, TargetProperty;
        /// <summary>
        /// In Silverlight RepeatBehavior is a struct, not a string; here Begin compares it only
        /// with "Forever", and any other text means that the storyboard plays once.
        /// </summary>
        public string RepeatBehavior { get; set; }
        internal virtual object EndValue { get { return null; } }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
        internal override object EndValue { get { return To; } }
    }

    [ContentProperty("KeyFrames")]
    public class ObjectAnimationUsingKeyFrames : Timeline
    {
        public ObjectAnimationUsingKeyFrames() { KeyFrames = new List<DiscreteObjectKeyFrame>(); }
        public IList KeyFrames { get; private set; }
        internal override object EndValue { get { return KeyFrames.Cast<DiscreteObjectKeyFrame>().Last().Value; } }
    }

    public class DiscreteObjectKeyFrame : DependencyObject
    {
        public object Value { get; set; }
    }

    /// <summary>
    /// Begin applies each animation's end value to its target and then raises Completed on the
    /// UI thread; a storyboard that repeats forever runs until Stop.
    /// </summary>
    [ContentProperty("Children")]
    public class Storyboard : Timeline
    {
        public Storyboard() { Children = new List<Timeline>(); }
        public IList Children { get; private set; }
        public event EventHandler Completed;
        internal bool IsRunning;
        internal Dictionary<string, object> Scope;

        public static void SetTargetName(Timeline element, string name) { element.TargetName = name; }
        public static void SetTargetProperty(Timeline element, string path) { element.TargetProperty = path; }

        /// <summary>
        /// Silverlight animates over the timeline's duration and raises Completed when it ends;
        /// this Begin sets each end value at once, and a Forever storyboard changes no property at
        /// all, it is only marked as running.
        /// </summary>
        public void Begin()
        {
            if (RepeatBehavior == "Forever")
            {
                IsRunning = true;
                return;
            }
            foreach (Timeline t in Children)
            {
                var target = Scope[t.TargetName];
                var property = target.GetType().GetProperty(t.TargetProperty.Trim('(', ')').Split('.').Last());
                property.SetValue(target, t.EndValue);
            }
            Device.Post(() => { if (Completed != null) Completed(this, EventArgs.Empty); });
        }

        /// <summary>
        /// In Silverlight, Stop returns animated properties to their base values; here it only
        /// clears IsRunning, so values set by an earlier Begin stay.
        /// </summary>
        public void Stop() { IsRunning = false; }
    }
}

namespace System.Windows.Navigation
{
    /// <summary>
    /// Only New and Back exist here; Silverlight also has Forward and Refresh.
    /// </summary>
    public enum NavigationMode { New, Back }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri uri, NavigationMode mode) { Uri = uri; NavigationMode = mode; }
        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public class NavigationFailedEventArgs : EventArgs
    {
        public Exception Exception { get; internal set; }
        public bool Handled { get; set; }
    }

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public sealed class NavigationService
    {
        readonly PhoneApplicationFrame frame;
        internal NavigationService(PhoneApplicationFrame frame) { this.frame = frame; }
        public bool Navigate(Uri source) { return frame.Navigate(source); }
        public void GoBack() { frame.GoBack(); }
        /// <summary>
        /// The phone's RemoveBackEntry returns the removed JournalEntry; this one returns nothing.
        /// </summary>
        public void RemoveBackEntry() { frame.RemoveBackEntry(); }
    }
}
