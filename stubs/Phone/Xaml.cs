// Stand-in for Silverlight's XAML reader (Application.LoadComponent): builds a page's element tree
// from the XAML embedded in the app. Types come from the xmlns, attributes are converted to the
// property's type, events are wired to the code-behind's methods by name, names are registered for
// FindName and storyboards. What the stand-in does not model (layout, styles, {StaticResource})
// is skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace PhoneStandIn
{
    /// <summary>
    /// Load finds the XAML after ";component/" in the URI and fills the given component through
    /// Build. Build recurses through child elements and puts every x:Name into one table. That
    /// table becomes the component's NameScope and the Scope of any Storyboard met along the way.
    /// </summary>
    internal static class Xaml
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] presentation = { "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media", "System.Windows.Media.Animation" };
        static readonly object skip = new object();

        static XElement Read(Assembly assembly, string path)
        {
            var stream = assembly.GetManifestResourceStream(path.TrimStart('/'));
            if (stream == null) throw new InvalidOperationException("No XAML for " + path);
            using (stream) return XElement.Load(stream);
        }

        public static void Load(object component, Uri resourceLocator)
        {
            var path = resourceLocator.OriginalString;
            path = path.Substring(path.IndexOf(";component/", StringComparison.Ordinal) + ";component/".Length);
            var names = new Dictionary<string, object>();
            Build(Read(component.GetType().Assembly, path), component, component, names);
            var element = component as FrameworkElement;
            if (element != null) element.NameScope = names;
        }

        /// <summary>Creates the page that a navigation URI names, by its XAML's x:Class.</summary>
        public static PhoneApplicationPage CreatePage(Uri source)
        {
            var assembly = Application.Current.GetType().Assembly;
            var root = Read(assembly, source.OriginalString.Split('?')[0]);
            return (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType((string)root.Attribute(X + "Class"), true));
        }

        static Type Resolve(XName name)
        {
            var ns = name.NamespaceName;
            var candidates = ns.StartsWith("clr-namespace:") ? new[] { ns.Substring(14).Split(';')[0] } : presentation;
            var assemblies = new[] { typeof(Xaml).Assembly, Application.Current.GetType().Assembly };
            return candidates.SelectMany(n => assemblies.Select(a => a.GetType(n + "." + name.LocalName))).FirstOrDefault(t => t != null);
        }

        static object Build(XElement element, object target, object root, Dictionary<string, object> names)
        {
            var type = target != null ? target.GetType() : Resolve(element.Name);
            if (type == null) return skip;
            if (type.IsEnum) return Enum.Parse(type, element.Value.Trim());
            var obj = target ?? Activator.CreateInstance(type);
            if (obj is Storyboard) ((Storyboard)obj).Scope = names;

            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                var name = attribute.Name.LocalName;
                if (attribute.Name.Namespace == X)
                {
                    if (name == "Name") names[attribute.Value] = obj;
                    if (name == "Name") Set(obj, type.GetProperty("Name"), attribute.Value);
                    continue;
                }
                if (name.Contains('.'))
                {
                    var ns = attribute.Name.Namespace == XNamespace.None ? element.GetDefaultNamespace() : attribute.Name.Namespace;
                    var owner = Resolve(ns + name.Split('.')[0]);
                    var setter = owner == null ? null : owner.GetMethod("Set" + name.Split('.')[1], BindingFlags.Public | BindingFlags.Static);
                    // The attribute text reaches the Set method as a string, without the
                    // conversion to the parameter's type that Silverlight's reader applies.
                    if (setter != null) setter.Invoke(null, new[] { obj, attribute.Value });
                    continue;
                }
                var e = type.GetEvent(name);
                if (e != null)
                {
                    var method = root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    e.AddEventHandler(obj, Delegate.CreateDelegate(e.EventHandlerType, root, method));
                    continue;
                }
                Set(obj, type.GetProperty(name), attribute.Value);
            }

            foreach (var child in element.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                var property = dot < 0 ? ContentProperty(type) : type.GetProperty(child.Name.LocalName.Substring(dot + 1));
                foreach (var item in dot < 0 ? new[] { child } : child.Elements())
                {
                    var value = Build(item, null, root, names);
                    if (value != skip && property != null) Attach(obj, property, value, (string)item.Attribute(X + "Key"));
                }
            }
            return obj;
        }

        static PropertyInfo ContentProperty(Type type)
        {
            var attribute = type.GetCustomAttributes(typeof(ContentPropertyAttribute), true).Cast<ContentPropertyAttribute>().FirstOrDefault();
            return attribute == null ? null : type.GetProperty(attribute.Name);
        }

        static void Attach(object obj, PropertyInfo property, object value, string key)
        {
            var current = property.GetValue(obj);
            if (current is IDictionary) ((IDictionary)current)[key] = value;
            else if (current is IList) ((IList)current).Add(value);
            else if (property.CanWrite) property.SetValue(obj, value);
        }

        static void Set(object obj, PropertyInfo property, string text)
        {
            if (property == null || !property.CanWrite || text.StartsWith("{")) return;
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            try
            {
                object value = type == typeof(string) || type == typeof(object) ? text
                    : type.IsEnum ? Enum.Parse(type, text)
                    : type == typeof(Uri) ? new Uri(text, UriKind.RelativeOrAbsolute)
                    : type == typeof(ImageSource) ? new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute))
                    : type == typeof(Brush) ? (object)new SolidColorBrush((Color)typeof(Colors).GetProperty(text).GetValue(null))
                    : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                property.SetValue(obj, value);
            }
            catch (Exception)
            {
                // A value the stand-in does not model (Auto, Transparent, ...) is skipped.
            }
        }
    }
}
