// Stand-in for the Windows Phone Silverlight runtime: System.Windows.Controls, only what src/ calls
// or its XAML uses. Layout and looks are not modelled.
using System.Collections.Generic;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        /// <summary>
        /// A plain list: adding an element doesn't check or set its parent, unlike Silverlight's
        /// UIElementCollection, which throws when the element is already another element's child.
        /// </summary>
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class ListBoxItem : ContentControl
    {
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextBox : Control
    {
        private string text = "";

        public event TextChangedEventHandler TextChanged;

        public string Text
        {
            get { return text; }
            set
            {
                if (value == text)
                    return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }
    }

    public class PasswordBox : Control
    {
        private string password = "";

        public event RoutedEventHandler PasswordChanged;

        public string Password
        {
            get { return password; }
            set
            {
                if (value == password)
                    return;
                password = value;
                PasswordChanged?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class ListBox : Control
    {
        private int selectedIndex = -1;

        public List<object> Items { get; } = new List<object>();

        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex)
                    return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        public object SelectedItem
        {
            // Read-only here, where Silverlight's SelectedItem can also be set; Items changes
            // don't adjust selectedIndex either.
            get { return selectedIndex < 0 ? null : Items[selectedIndex]; }
        }
    }
}
