// Stand-in for the Windows Phone Silverlight runtime: System.Windows.Navigation, only what src/ calls.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        private readonly PhoneApplicationFrame frame;
        private readonly Stack<JournalEntry> backStack = new Stack<JournalEntry>();
        private JournalEntry current;

        internal NavigationService(PhoneApplicationFrame frame) { this.frame = frame; }

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        public JournalEntry RemoveBackEntry()
        {
            return backStack.Count > 0 ? backStack.Pop() : null;
        }

        // Opens the page whose embedded XAML the uri's path names, with the query after '?'.
        public bool Navigate(Uri source)
        {
            string path = source.OriginalString, query = "";
            int mark = path.IndexOf('?');
            if (mark >= 0)
            {
                query = path.Substring(mark + 1);
                path = path.Substring(0, mark);
            }
            Assembly app = Application.Current.GetType().Assembly;
            Stream xaml = app.GetManifestResourceStream(path.TrimStart('/'));
            if (xaml == null)
            {
                // The phone also reports a failed navigation through NavigationFailed, but
                // asynchronously; here it is raised at once and false is returned.
                frame.OnNavigationFailed(new NavigationFailedEventArgs());
                return false;
            }
            string pageClass;
            using (xaml)
                pageClass = XDocument.Load(xaml).Root.Attribute(XamlLoader.X + "Class").Value;
            var page = (Page)Activator.CreateInstance(app.GetType(pageClass));
            page.NavigationService = this;
            page.NavigationContext = new NavigationContext(query);
            if (current != null)
                backStack.Push(current);
            current = new JournalEntry(page);
            Show();
            return true;
        }

        internal void GoBack()
        {
            current = backStack.Pop();
            Show();
        }

        private void Show()
        {
            frame.Content = current.Page;
            frame.OnNavigated(new NavigationEventArgs());
            current.Page.OnLoaded();
            foreach (FrameworkElement element in current.Page.Elements)
                element.OnLoaded();
        }
    }

    public class NavigationContext
    {
        // Pairs split on '&', each at its first '='; the values are unescaped, as the phone does.
        internal NavigationContext(string query)
        {
            foreach (string pair in query.Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                    QueryString[pair.Substring(0, equals)] = Uri.UnescapeDataString(pair.Substring(equals + 1));
            }
        }

        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class JournalEntry
    {
        internal JournalEntry(Page page) { Page = page; }

        internal Page Page { get; private set; }
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}
