/*
 * Guards entry to MainPage with one password kept as plain text in "password.txt" in isolated
 * storage. On load, an empty or missing file switches the page to set mode and any other contents
 * switch it to check mode. That mode is recorded only in textBlock1's text. The button handler
 * reads that label to decide whether to store the typed password or compare it with the stored
 * one, then navigates to MainPage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.NetworkInformation;
namespace PhoneApp12
{
    public partial class Page3 : PhoneApplicationPage
    {
        public Page3()
        {
            InitializeComponent();
        }

        private void passwordBox1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
            // OpenOrCreate makes an empty file on first run, so a fresh install reads "" and
            // enters set mode.
            using (IsolatedStorageFileStream fileStream = storage.OpenFile("password.txt", FileMode.OpenOrCreate, FileAccess.Read))
            {
                using (var reader = new StreamReader(fileStream))
                {
                    var content = reader.ReadToEnd();
                    if (content == "")
                    {
                        textBlock1.Text = "Set Password";
                    }
                    else
                    {
                        textBlock1.Text = "Enter Your Password";
                    }
                }
            }

        }

        /// <summary>
        /// An empty password is rejected in both modes, so the stored password is never set to "".
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (passwordBox1.Password == "")
            {
                MessageBox.Show("Please Enter a password");
            }
            else
            {
                // The label set in Loaded is the only record of which mode the page is in.
                if (textBlock1.Text == "Set Password")
                {
                    IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                    // In set mode the file was empty on load, so writing without truncation leaves
                    // exactly the new password.
                    using (IsolatedStorageFileStream fileStream = storage.OpenFile("password.txt", FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        using (var writer = new StreamWriter(fileStream))
                        {
                            writer.Write(passwordBox1.Password);
                            passwordBox1.Password = "";
                            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
                        }
                    }
                }
                else
                {
                    IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                    using (IsolatedStorageFileStream fileStream = storage.OpenFile("password.txt", FileMode.Open, FileAccess.Read))
                    {
                        using (var reader = new StreamReader(fileStream))
                        {
                            var content = reader.ReadToEnd();
                            // An exact string comparison, so case and whitespace must match what
                            // was stored.
                            if (content == passwordBox1.Password)
                            {
                                // Clearing the box first means that navigating back to this page
                                // does not show the last entry.
                                passwordBox1.Password = "";
                                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
                            }
                            else
                            {
                                // The typed password is kept so that the user can correct it.
                                MessageBox.Show("Enter The Correct Password");
                            }
                        }
                    }
                }
            }
        }

       
    }
}
