/*
 * Lists the stored entries by date and opens a selected one on Page1. ContentPanel_Loaded fills
 * listBox1 with each store file name minus its four-character extension, skipping "password". The
 * Edit button adds ".txt" back, reads the file and sends the same query keys that MainPage's
 * Update button sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.IO;
using System.IO.IsolatedStorage;


namespace PhoneApp12
{
    public partial class Page4 : PhoneApplicationPage
    {
        // Constructor
        public Page4()
        {
            InitializeComponent();
        }

        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
         
        }

        //loading all files and adding to listBox
        private void ContentPanel_Loaded(object sender, RoutedEventArgs e)
        {
            String[] filenames;
            // The store is disposed once the names are read; the list is filled afterwards.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                filenames = store.GetFileNames();

            foreach (String file in filenames)
            {
                // Each name loses its last four characters, so "02_14_12.txt" becomes "02_14_12";
                // a name shorter than four characters would make Remove throw.
                String filetemp = file.Remove(file.Length-4 , 4);
                if (filetemp != "password")
                {
                    listBox1.Items.Add(filetemp);
                    listBox1.Name = filetemp;
                }
                
            }
        }



        //Edit Button 
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, SelectedItem is null and ToString throws, which the catch
            // reports.
            try
            {
                // grabing filename from listbox 
                String entryName = listBox1.SelectedItem.ToString();
                String textFile = entryName + ".txt";
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                // opening the file
                using (IsolatedStorageFileStream stream = store.OpenFile(textFile, FileMode.Open, FileAccess.Read))
                using (StreamReader reader = new StreamReader(stream))
                {
                    String s = reader.ReadToEnd();

                    // going to be passed into the page 1
                    String smallDateS = entryName;
                    // Replace already swaps every underscore on the first pass, turning "02_14_12"
                    // into "02/14/12"; later passes change nothing.
                    foreach (char c in smallDateS)
                    {
                        smallDateS = smallDateS.Replace('_', '/');
                    }


                    // create the date, in format of "MM/DD/YY \r\n\n"
                    String bigDateS = (smallDateS + "\r\n\n");


                    // going to be passed into the page 1
                    String datecontent = smallDateS + "\r\n\n" + s;

                    // datecontent repeats the date header and text the way MainPage builds it, so
                    // Page1 shows the same view from either path.
                    String URL = ("/Page1.xaml?");
                    URL += "contents=" + Uri.EscapeDataString(s) + "&";
                    URL += "item4=" + smallDateS + "&";
                    URL += "item=" + textFile + "&";
                    URL += "datecontent=" + Uri.EscapeDataString(datecontent) + "&";
                    URL += "item5=" + bigDateS + "&";



                    NavigationService.Navigate(new Uri(URL, UriKind.Relative));
                }
       
            }

            catch( System.NullReferenceException)
            {
                MessageBox.Show("No File Selected!");
            }
        }




    }
}
