/* Stand-in for the phone: starts App, opens the start page MMSPage, types each "box=text" argument into the text box
   of that x:Name, taps the app bar menu item named by each other argument, and prints the three text boxes. */
using System;
using System.Windows.Controls;
using Microsoft.Phone.Shell;
using MMS;

class Program
{
    static void Main(string[] args)
    {
        new App();
        MMSPage page = new MMSPage();
        foreach (string arg in args)
        {
            string[] typed = arg.Split('=', 2);
            if (typed.Length == 2)
            {
                ((TextBox)page.FindName(typed[0])).Text = typed[1];
            }
            else
            {
                foreach (ApplicationBarMenuItem item in page.ApplicationBar.MenuItems)
                {
                    if (item.Text == arg)
                    {
                        item.Tap();
                    }
                }
            }
        }
        Console.WriteLine();
        foreach (string name in new[] { "mmscServer", "userAgent", "uaprofUrl" })
        {
            Console.WriteLine(name + ": " + ((TextBox)page.FindName(name)).Text);
        }
    }
}
