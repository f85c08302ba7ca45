// Starts FenbeLix on the stand-in phone; prints what comes on screen. Each line read is a user action:
//   menu <entry>     picks a side-menu entry         click <text>  clicks a button of the page
//   page             prints the page on screen       wait <ms>     lets the app work
// The app ends when standard input ends.
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Platform.StandIn;

namespace FenbeLix.Example
{
    public static class Program
    {
        public static void Main()
        {
            Phone.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2);
                string arg = words.Length > 1 ? words[1] : "";
                switch (words[0])
                {
                    case "menu":
                        var list = Find<ListView>(((MasterDetailPage)Application.Current.MainPage).Master).First();
                        list.SelectedItem = ((System.Collections.Generic.List<MenuEntry>)list.ItemsSource).First(m => m.Name == arg);
                        break;
                    case "click":
                        var page = PhoneScreen.CurrentPage;
                        var button = Find<Button>(page).FirstOrDefault(b => b.Text == arg);
                        if (button == null) Console.WriteLine("[no button] " + arg);
                        else ((IButtonController)button).SendClicked();
                        break;
                    case "page":
                        Console.WriteLine("[on screen] " + PhoneScreen.CurrentPage?.GetType().Name + " " + PhoneScreen.CurrentPage?.Title);
                        break;
                    case "wait":
                        Thread.Sleep(int.Parse(arg));
                        break;
                }
            }
        }

        // The views of a page, as a user sees them.
        public static System.Collections.Generic.IEnumerable<T> Find<T>(Element element) where T : Element
        {
            if (element is T found) yield return found;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var view in Find<T>(child))
                    yield return view;
        }
    }
}
