/* Stand-in for System.Windows.Application of the phone's Silverlight runtime, with its XAML loader. */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        public static Application Current { get; private set; }

        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        public Application()
        {
            Current = this;
        }

        /* Load the XAML embedded in the component's assembly ("/Assembly;component/Name.xaml") into the component */
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string resourceName = resourceLocator.OriginalString.Substring(resourceLocator.OriginalString.IndexOf(";component/") + 11);
            XElement root = XElement.Load(component.GetType().Assembly.GetManifestResourceStream(resourceName));
            Fill(component, root, (FrameworkElement)component);
        }

        /* Set the attributes and property elements of a XAML element on its object, creating the child elements */
        private static void Fill(object target, XElement element, FrameworkElement page)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name.NamespaceName == XamlNamespace && name == "Name")
                {
                    page.Names[attribute.Value] = target;
                }
                else if (attribute.Name.NamespaceName == string.Empty && target.GetType().GetEvent(name) is EventInfo eventInfo)
                {
                    MethodInfo handler = page.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, page, handler));
                }
                else if (attribute.Name.NamespaceName == string.Empty && target.GetType().GetProperty(name) is PropertyInfo property && property.PropertyType == typeof(string))
                {
                    property.SetValue(target, attribute.Value);
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 1)
                {
                    Create(child, page);
                    continue;
                }
                PropertyInfo property = target.GetType().GetProperty(parts[1]);
                foreach (XElement value in child.Elements())
                {
                    object created = Create(value, page);
                    if (property == null || created == null)
                    {
                        continue;
                    }
                    if (property.GetValue(target) is IList list)
                    {
                        list.Add(created);
                    }
                    else
                    {
                        property.SetValue(target, created);
                    }
                }
            }
        }

        /* Create the object of a XAML element whose type the runtime has; elements with no such type are passed over */
        private static object Create(XElement element, FrameworkElement page)
        {
            string clrNamespace = element.Name.NamespaceName == PresentationNamespace ? "System.Windows.Controls" : element.Name.NamespaceName.Split(';')[0].Replace("clr-namespace:", "");
            string typeName = clrNamespace + "." + element.Name.LocalName;
            Type type = typeof(Application).Assembly.GetType(typeName) ?? page.GetType().Assembly.GetType(typeName);
            // An element whose type is not found is skipped here along with all of its children.
            // The phone's XAML loader instead fails the whole load with a parse error.
            if (type == null)
            {
                return null;
            }
            object created = Activator.CreateInstance(type);
            Fill(created, element, page);
            return created;
        }
    }
}
