/*
 * Shows one diary entry passed in the query string and offers Edit, Delete and Back. pageLoad
 * displays the datecontent value. The buttons read item (the file name), item4, item5 and contents
 * from the same query string, so they depend on the caller having sent those keys, as MainPage and
 * Page4 do.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;

namespace PhoneApp12
{
    public partial class Page1 : PhoneApplicationPage
    {
        // Constructor
        public Page1()
        {
            InitializeComponent();
        }

        //showing the date and the entry
        private void pageLoad(object sender, RoutedEventArgs e)
        {
            String datecontent = "";
            // If datecontent is absent, the text block keeps its markup value.
            if (this.NavigationContext.QueryString.TryGetValue("datecontent", out datecontent))
            {
                textBlock1.Text = datecontent;
            }
        }

        //Edit button
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            String item4;
 
            this.NavigationContext.QueryString.TryGetValue("item4", out item4);

            String contents;
            this.NavigationContext.QueryString.TryGetValue("contents", out contents);

            String item;
            this.NavigationContext.QueryString.TryGetValue("item", out item);
            // going to be passed into the page 2

            String item5;
            this.NavigationContext.QueryString.TryGetValue("item5", out item5);
            // going to be passed into the page 2

            String URL = ("/Page2.xaml?");
            // The query is rebuilt for Page2 with contents escaped again; contents must be
            // present, since Uri.EscapeDataString throws on null.
            URL += "item4=" + item4 + "&";
            URL += "item=" + item + "&";
            URL += "item5=" + item5 + "&";
            URL += "contents=" + Uri.EscapeDataString(contents) + "&";

            NavigationService.Navigate(new Uri(URL, UriKind.Relative));

        }

        
        //Delete button
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult mr = MessageBox.Show("Do you really want to discard this entry?", "Discard Entry", MessageBoxButton.OKCancel);

            if (mr == MessageBoxResult.OK)
            {
                IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
                String item = "";
                this.NavigationContext.QueryString.TryGetValue("item", out item);


                // item is a file name such as "02_14_12.txt" in the store root.
                store.DeleteFile(item);

                // Navigate pushes a new MainPage rather than going back; MainPage's back-key
                // handler then clears the stored history.
                NavigationService.Navigate(new Uri("/MainPage.xaml?", UriKind.Relative));
            }


        }

        //back button
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml?", UriKind.Relative));
        }
    }
}
