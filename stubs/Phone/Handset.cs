// Stand-in for the phone itself: it launches the app at the start page that WMAppManifest.xml names,
// shows what Application.Current.RootVisual holds, and takes a person's input, one command a line:
// tap NAME, select NAME ITEM, type NAME TEXT, back, quit.
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Phone
{
    public class Handset
    {
        private readonly PhoneApplicationFrame frame;

        // The phone's launch: the app, its Launching event, then the manifest's start page.
        public Handset()
        {
            var app = new PhoneApp12.App();
            frame = app.RootFrame;
            string startPage;
            using (var manifest = app.GetType().Assembly.GetManifestResourceStream("WMAppManifest.xml"))
                startPage = XElement.Load(manifest).Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            Run(() =>
            {
                PhoneApplicationService.Current.OnLaunching();
                frame.Navigate(new Uri("/" + startPage, UriKind.Relative));
            });
        }

        public bool Closed { get; private set; }

        public static void Main()
        {
            var phone = new Handset();
            string line;
            while (!phone.Closed)
            {
                Console.Write(phone.Screen());
                if ((line = Console.ReadLine()) == null || line.Trim() == "quit")
                    break;
                phone.Do(line.Trim());
            }
        }

        public void Do(string command)
        {
            string[] words = command.Split(' ', 3);
            object element = words.Length > 1 ? ((FrameworkElement)frame.Content).FindName(words[1]) : null;
            string text = words.Length > 2 ? words[2] : "";
            if (words[0] == "back")
                Run(Back);
            else if (words[0] == "tap" && element is Button button)
                Run(button.OnClick);
            else if (words[0] == "select" && element is ListBox list && list.Items.Any(item => Shown(item) == text))
                Run(() => list.SelectedIndex = list.Items.FindIndex(item => Shown(item) == text));
            else if (words[0] == "type" && element is TextBox box)
                Run(() => box.Text = text);
            else if (words[0] == "type" && element is PasswordBox password)
                Run(() => password.Password = text);
            else
                Console.WriteLine("Not on this page: " + command);
        }

        // The page's class name, then each named element that shows something, in XAML order.
        public string Screen()
        {
            var page = (FrameworkElement)((ContentControl)Application.Current.RootVisual).Content;
            var screen = new StringBuilder("== " + page.GetType().Name + " ==\n");
            foreach (var named in page.NameScope)
            {
                string shown = named.Value switch
                {
                    TextBlock block => block.Text,
                    TextBox box => box.Text,
                    PasswordBox box => new string('•', box.Password.Length),
                    ListBox list => string.Join(" ", list.Items.Select((item, i) => i == list.SelectedIndex ? "[" + Shown(item) + "]" : Shown(item))),
                    Button button => "<" + button.Content + ">",
                    _ => null
                };
                if (shown != null)
                    screen.Append(named.Key + ": " + shown + "\n");
            }
            return screen.ToString();
        }

        private static string Shown(object item)
        {
            return item is ListBoxItem listItem ? listItem.Content.ToString() : item.ToString();
        }

        // The Back key: the page may cancel it; else the previous page, or with none the app closes.
        private void Back()
        {
            var e = new CancelEventArgs();
            ((PhoneApplicationPage)frame.Content).OnBackKeyPress(e);
            if (e.Cancel)
                return;
            if (frame.NavigationService.CanGoBack)
                frame.NavigationService.GoBack();
            else
            {
                PhoneApplicationService.Current.OnClosing();
                Closed = true;
                Console.WriteLine("The app has closed.");
            }
        }

        // An exception out of the app goes to Application.UnhandledException; unhandled, it closes the app.
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (!Application.Current.OnUnhandledException())
                {
                    Closed = true;
                    Console.WriteLine("The app has closed: " + exception.Message);
                }
            }
        }
    }
}
