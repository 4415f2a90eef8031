/*
 * Lets the user pick a month, day and year from three list boxes and turns that choice into a file
 * name such as "02_14_12.txt" in the application's isolated storage. It then navigates on with
 * that name and the date strings in a query string. The View and Update buttons share the same
 * invalid-date test and the same catch for a missing selection. View always goes to Page2, passing
 * the file text when the file exists. Update shows an existing entry on Page1 or, after the user
 * confirms, opens Page2 to create one. Search only checks how many files exist before opening
 * Page4, which lists the stored entries.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO;
using System.IO.IsolatedStorage;

namespace PhoneApp12
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
        }
        
        //disabling back button
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // The handler acts only when there is history. It pops back-stack entries until
            // RemoveBackEntry returns null, removing two per pass because the loop body calls it
            // again, and then lets the base class handle the press.
            if (NavigationService.CanGoBack)
            {
                while (NavigationService.RemoveBackEntry() != null)
                {
                    NavigationService.RemoveBackEntry();
                }

                base.OnBackKeyPress(e);
            }
        }

        //view button
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            //check for invalid date
            if((listBox1.SelectedIndex == 1) && (listBox2.SelectedIndex == 30) || (listBox1.SelectedIndex == 1) && (listBox2.SelectedIndex == 29) || (listBox1.SelectedIndex == 1) && (listBox2.SelectedIndex == 28 && listBox3.SelectedIndex % 4 != 0) || (listBox2.SelectedIndex == 30 && (listBox1.SelectedIndex == 3 || listBox1.SelectedIndex == 5 || listBox1.SelectedIndex == 8 || listBox1.SelectedIndex == 10)))
            {
                // Indices are zero-based. Month index 1 is "02", and day indices 30, 29 and 28 are
                // "31", "30" and "29". Year indices 0, 4 and 8 ("12", "16", "20") are the only
                // ones that allow February 29. Day index 30 is also invalid for months 3, 5, 8
                // and 10 ("04", "06", "09", "11").
                MessageBox.Show("The Date You Have Entered Is Invalid!");
            }
            else
            {
                // A list box with no selection gives a null SelectedItem, so the as-casts below
                // yield null and the first Content access throws; the catch turns that into the
                // prompt to enter a date. The invalid-date test above lets such cases through
                // because SelectedIndex is then -1.
                try
                {
                    ListBoxItem choice1 = (listBox1.SelectedItem as ListBoxItem);
                    ListBoxItem choice2 = (listBox2.SelectedItem as ListBoxItem);
                    ListBoxItem choice3 = (listBox3.SelectedItem as ListBoxItem);
                    // Month, day and year are the item texts. For example, "02", "14" and "12"
                    // give textFile "02_14_12.txt", smallDateS "02/14/12", and bigDateS "02/14/12"
                    // followed by a line break pair.
                    String month = choice1.Content.ToString();
                    String date = choice2.Content.ToString();
                    String year = choice3.Content.ToString();



                    // create the name of a file String type
                    String textFile = (month + "_" + date + "_" + year + ".txt");
                    // create the date, in format of "MM/DD/YY"
                    String smallDateS = (month + "/" + date + "/" + year);
                    // create the date, in format of "MM/DD/YY \r\n\n"
                    String bigDateS = (month + "/" + date + "/" + year + "\r\n\n");

                    // All entries live in the root of the per-application store, one file per
                    // date.
                    IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();



                    // look for file
                    if (store.FileExists(textFile))
                    {
                        // open and read the file
                        using (IsolatedStorageFileStream stream = store.OpenFile(textFile, FileMode.Open, FileAccess.Read))
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            // The whole entry text is read so it can travel to Page2 in the query
                            // string.
                            String s = reader.ReadToEnd();
                            // going to be passed into the page 2

                            String URL1 = ("/Page2.xaml?");
                            URL1 += "item4=" + smallDateS + "&";
                            URL1 += "item=" + textFile + "&";
                            // Only the file text is escaped, so characters such as & or = in it
                            // stay inside this one value; the date strings are added as built.
                            URL1 += "contents=" + Uri.EscapeDataString(s) + "&";
                            URL1 += "item5=" + bigDateS + "&";


                            NavigationService.Navigate(new Uri(URL1, UriKind.Relative));
                        }
                    }
                    // file not found
                    else
                    {
                        // going to be passed into the page2
                        String URL2 = ("/Page2.xaml?");
                        // With no file, the contents key is left out and the rest of the query
                        // matches the branch above.
                        URL2 += "item4=" + smallDateS + "&";
                        URL2 += "item=" + textFile + "&";
                        URL2 += "item5=" + bigDateS + "&";
                        NavigationService.Navigate(new Uri(URL2, UriKind.Relative));

                    }

                }
                catch (System.NullReferenceException)
                {
                    MessageBox.Show("Please enter the date!");
                }
            }
            

            
        }


        //update button
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            //check for invalid date
            if ((listBox1.SelectedIndex == 1) && (listBox2.SelectedIndex == 30) || (listBox1.SelectedIndex == 1) && (listBox2.SelectedIndex == 29) || (listBox1.SelectedIndex == 1) && (listBox2.SelectedIndex == 28 && listBox3.SelectedIndex % 4 != 0) || (listBox2.SelectedIndex == 30 && (listBox1.SelectedIndex == 3 || listBox1.SelectedIndex == 5 || listBox1.SelectedIndex == 8 || listBox1.SelectedIndex == 10)))
            {
                // Uses the same invalid-date test as the View button.
                MessageBox.Show("The Date You Have Entered Is Invalid!");
            }
            else
            {
                // Selection handling is the same as in the View button: a missing selection ends
                // in the catch below.
                try
                {
                    ListBoxItem choice1 = (listBox1.SelectedItem as ListBoxItem);
                    ListBoxItem choice2 = (listBox2.SelectedItem as ListBoxItem);
                    ListBoxItem choice3 = (listBox3.SelectedItem as ListBoxItem);
                    String month = choice1.Content.ToString();
                    String date = choice2.Content.ToString();
                    String year = choice3.Content.ToString();

                    // create the date, in format of "MM/DD/YY \r\n\n"
                    String bigDateS = (month + "/" + date + "/" + year + "\r\n\n");
                    
                    // create the date, in format of "MM/DD/YY"
                    String smallDateS = (month + "/" + date + "/" + year);

                    // create the name of a file String type
                    String textFile = (month + "_" + date + "_" + year + ".txt");

                    IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();


                    // look for file
                    if (store.FileExists(textFile))
                    {
                        // open and read the file
                        using (IsolatedStorageFileStream stream = store.OpenFile(textFile, FileMode.Open, FileAccess.Read))
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            // Page1 receives both the raw text and datecontent, which is the date
                            // header followed by the text; Page1 shows datecontent directly.
                            String s = reader.ReadToEnd();
                            // going to be passed into the page 1
                            String datecontent = bigDateS + s;
                            
                            String URL1 = ("/Page1.xaml?");
                            URL1 += "item=" + textFile + "&";
                            URL1 += "contents=" + Uri.EscapeDataString(s) + "&";
                            URL1 += "item4=" + smallDateS + "&";
                            URL1 += "item5=" + bigDateS + "&";

                            URL1 += "datecontent=" + Uri.EscapeDataString(datecontent) + "&";

                            NavigationService.Navigate(new Uri(URL1, UriKind.Relative));
                        }
                    }
                    // file not found
                    else
                    {
                        // An absent file is only created after the user agrees. OK opens Page2
                        // with the same keys the View button sends for a new entry, while Cancel
                        // leaves the page as it is.
                        MessageBoxResult mr = MessageBox.Show("There is no entry for the selected date. Do you want to create one?", "File Doesn't Exist", MessageBoxButton.OKCancel);

                        if (mr == MessageBoxResult.OK)
                        {
                            // going to be passed into the page 2
                            String URL2 = ("/Page2.xaml?");
                            URL2 += "item4=" + smallDateS + "&";
                            URL2 += "item=" + textFile + "&";
                            URL2 += "item5=" + bigDateS + "&";
                            NavigationService.Navigate(new Uri(URL2, UriKind.Relative));
                        }

                    }
                    
                }
                catch (System.NullReferenceException)
                {
                    MessageBox.Show("Please enter the date!");
                }
            }
        }



        //search button
        private void button3_Click(object sender, RoutedEventArgs e)
        {

            // getting all files
            String[] filenames;
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            // GetFileNames lists the file names in the store root.
            filenames = store.GetFileNames();
            //if no files created
            if (filenames.Length == 1)
            {
                // Only a count of exactly one shows this message; any other count, zero included,
                // opens Page4. Page4 also hides a file named password.txt from its list.
                MessageBox.Show("No Entries Made");
            }
            else
            {
                NavigationService.Navigate(new Uri("/Page4.xaml", UriKind.Relative));
            }

        }
    }
}
