// Stand-in for the Windows Phone Silverlight runtime: Microsoft.Phone.Controls and Microsoft.Phone.Shell,
// only what src/ calls or its XAML uses.
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        public PhoneApplicationFrame() { NavigationService = new NavigationService(this); }

        internal NavigationService NavigationService { get; private set; }

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool Navigate(Uri source)
        {
            return NavigationService.Navigate(source);
        }

        internal void OnNavigated(NavigationEventArgs e)
        {
            Navigated?.Invoke(this, e);
        }

        internal void OnNavigationFailed(NavigationFailedEventArgs e)
        {
            NavigationFailed?.Invoke(this, e);
        }
    }

    public class PhoneApplicationPage : Page
    {
        // The phone's Back key; when e is left uncancelled the phone goes back or closes the app.
        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    // Created by App.xaml in Application.ApplicationLifetimeObjects. The stand-in phone raises
    // Launching and Closing; it has no tombstoning, so Activated and Deactivated are never raised.
    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void OnLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void OnClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}
