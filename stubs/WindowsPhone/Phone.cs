/* Stand-in for the phone's page and application bar types (Microsoft.Phone): only what MMSPage and its XAML use. */
using System;
using System.Collections;
using System.Windows;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public Microsoft.Phone.Shell.ApplicationBar ApplicationBar { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public IList MenuItems { get; } = new ArrayList();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }

        public event EventHandler Click;

        /* Tap the menu item, as the phone does when the user chooses it */
        public void Tap()
        {
            // Tap is not on the phone's class; it raises Click directly.
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
