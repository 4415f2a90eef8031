// Stand-in for the Windows Phone Silverlight runtime: the XAML reader behind Application.LoadComponent.
// It builds the elements, sets string properties, wires events to the component's methods and fills
// the name scope; markup extensions and what the stand-in doesn't model are passed over.
using System.Collections;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        internal static void Load(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using (var stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]))
                Fill(component, XElement.Load(stream), component, component as FrameworkElement);
        }

        private static void Fill(object target, XElement xaml, object component, FrameworkElement scope)
        {
            foreach (XAttribute attribute in xaml.Attributes())
            {
                if (attribute.Name == X + "Name")
                    scope.NameScope[attribute.Value] = target;
                else if (attribute.Name.Namespace != XNamespace.None || attribute.Value.StartsWith("{"))
                    continue;
                // An attribute naming neither an event nor a writable property that takes a string
                // is dropped without error, whereas Silverlight's XAML parser throws a
                // XamlParseException for an unknown member.
                EventInfo handled = target.GetType().GetEvent(attribute.Name.LocalName);
                PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName);
                if (handled != null)
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, attribute.Value));
                else if (property != null && property.CanWrite && property.PropertyType.IsAssignableFrom(typeof(string)))
                    property.SetValue(target, attribute.Value);
            }
            foreach (XElement child in xaml.Elements())
            {
                string[] names = child.Name.LocalName.Split('.');
                if (names.Length == 2)
                {
                    // A property element such as Application.ApplicationLifetimeObjects fills a list
                    // that the stand-in has; the others (Grid.RowDefinitions, ...) are passed over.
                    if (target.GetType().GetProperty(names[1])?.GetValue(target) is IList list)
                        foreach (XElement item in child.Elements())
                            list.Add(Create(item, component, scope));
                    continue;
                }
                object element = Create(child, component, scope);
                if (target is Panel panel)
                    panel.Children.Add((UIElement)element);
                else if (target is ListBox listBox)
                    listBox.Items.Add(element);
                else
                    target.GetType().GetProperty("Content").SetValue(target, element);
            }
        }

        private static object Create(XElement xaml, object component, FrameworkElement scope)
        {
            string space = xaml.Name.NamespaceName;
            string[] clr = space.Split(':', ';', '='); // clr-namespace:NAMESPACE;assembly=ASSEMBLY
            Type type = space == Presentation
                ? typeof(Panel).Assembly.GetType("System.Windows.Controls." + xaml.Name.LocalName)
                : Assembly.Load(clr[3]).GetType(clr[1] + "." + xaml.Name.LocalName);
            object element = Activator.CreateInstance(type);
            if (element is FrameworkElement framework)
                scope.Elements.Add(framework);
            Fill(element, xaml, component, scope);
            return element;
        }
    }
}
