// Stand-in for the Windows Phone Silverlight runtime: System.Windows, only what src/ calls.
using System.Collections.Generic;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public Application() { Current = this; }

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        // Reads the embedded XAML that the uri names ("/Assembly;component/File.xaml") into the component.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        // Returns whether a handler marked the exception handled.
        internal bool OnUnhandledException()
        {
            var args = new ApplicationUnhandledExceptionEventArgs();
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        // The name scope and the elements that LoadComponent built for this component, in XAML order.
        internal readonly Dictionary<string, object> NameScope = new Dictionary<string, object>();
        internal readonly List<FrameworkElement> Elements = new List<FrameworkElement>();

        public string Name { get; set; }

        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            object element;
            return NameScope.TryGetValue(name, out element) ? element : null;
        }

        internal void OnLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    // The phone's console: the caption and text are printed; an OKCancel box reads its answer.
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine((caption == "" ? "" : "[" + caption + "] ") + messageBoxText);
            if (button == MessageBoxButton.OK)
                return MessageBoxResult.OK;
            Console.WriteLine("(ok / cancel)");
            return Console.ReadLine()?.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}
