/* Stand-in for the phone's Silverlight element types that MMSPage and its XAML use: no layout, no rendering. */
using System.Collections.Generic;
using System.Windows.Controls;

namespace System.Windows
{
    public class FrameworkElement
    {
        internal Dictionary<string, object> Names { get; } = new Dictionary<string, object>();

        /* Find the element of that x:Name in the XAML loaded into this element */
        public object FindName(string name)
        {
            return Names.TryGetValue(name, out object element) ? element : null;
        }
    }

    public static class MessageBox
    {
        /* Show the message on a line of its own on standard output */
        public static void Show(string messageBoxText)
        {
            // Unlike the phone's dialog, this prints to standard output, where tests read
            // messages.
            Console.WriteLine();
            Console.WriteLine(messageBoxText);
        }
    }
}

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
    }

    public class StackPanel : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;
    }
}
