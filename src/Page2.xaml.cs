/*
 * Lets the user edit one text entry kept in isolated storage, under the file name given by the
 * "item" query value, with the title and starting text also taken from the query string. Each edit
 * compares the text box with the stored file and raises the shared textwaschanged flag. Only a
 * successful save lowers it. The save, back and view handlers read that flag to decide whether to
 * prompt before writing or leaving. Discard deletes the file. View re-reads the stored text and
 * passes it to Page1 in an escaped query string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO;
using System.IO.IsolatedStorage;
namespace PhoneApp12
{
    public partial class Page2 : PhoneApplicationPage
    {
        public Page2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by the TextChanged handler and cleared only after a write, so once the text differs
        /// from the file it stays true even if the user types the original text back.
        /// </summary>
        public bool textwaschanged;
        /// <summary>
        /// Re-reads the whole file on every keystroke and compares it with the box, so the cost
        /// grows with the entry's size.
        /// </summary>
        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            
            String itemArg;
            NavigationContext.QueryString.TryGetValue("item", out itemArg);
                    IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                    // With no file yet, any text counts as unsaved, including the empty text left
                    // by the Clear button.
                    if (storage.FileExists(itemArg))
                    {
                        using (IsolatedStorageFileStream fileStream = storage.OpenFile(itemArg, FileMode.Open, FileAccess.Read))
                        {
                            using (var reader = new StreamReader(fileStream))
                            {
                                var content = reader.ReadToEnd();
                                if (content != textBox1.Text)
                                {
                                    textwaschanged = true;
                                }
                            }
                        }
                    } 
                    else
                    {
                        // Reached whenever the file is missing, even if the box is empty.
                        textwaschanged = true;
                    }

                
            
        }

        /// <summary>
        /// Both query values are optional, and the controls keep their XAML defaults when a value
        /// is absent.
        /// </summary>
        private void pageLoad(object sender, RoutedEventArgs e)
        {
            String itemArg4;
                          if (NavigationContext.QueryString.TryGetValue("item4", out itemArg4))
                          { textBlock1.Text = itemArg4; }
            String contents;
            if (NavigationContext.QueryString.TryGetValue("contents", out contents))
            { 
                // Setting Text raises TextChanged, so text that matches the stored file leaves the
                // flag false, while text that differs from it or a missing file marks the entry as
                // changed from the start.
                textBox1.Text = contents;
                    }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file, so the new text fully overwrites the old
        /// contents rather than being appended.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
            String itemArg;
            NavigationContext.QueryString.TryGetValue("item", out itemArg);
            using (IsolatedStorageFileStream fileStream = storage.OpenFile(itemArg, FileMode.Create, FileAccess.Write))
            {
                using (var writer = new StreamWriter(fileStream))
                {
                    writer.Write(textBox1.Text);
                    MessageBox.Show("Your changes have been saved");
                    textwaschanged = false;
                }
            }
        }

        /// <summary>
        /// Clearing goes through TextChanged, so a non-empty stored entry becomes unsaved
        /// afterwards.
        /// </summary>
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            textBox1.Text = "";
        }

        /// <summary>
        /// Goes back to MainPage, first offering to save if the text differs from the file.
        /// </summary>
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
            String itemArg;
            NavigationContext.QueryString.TryGetValue("item", out itemArg);
            if (textwaschanged)
            {

                MessageBoxResult res = MessageBox.Show("You have made changes to the entry. Save changes before viewing?", "Not Saved", MessageBoxButton.OKCancel);
                // On Cancel the page neither saves nor navigates, so the user stays on this page
                // with the edits intact.
                if (res == MessageBoxResult.OK)
                {
                    using (IsolatedStorageFileStream fileStream = storage.OpenFile(itemArg, FileMode.Create, FileAccess.Write))
                    {
                        using (var writer = new StreamWriter(fileStream))
                        {
                            writer.Write(textBox1.Text);
                            MessageBox.Show("Your changes have been saved");
                            textwaschanged = false;
                        }
                    }
                    NavigationService.Navigate(new Uri("/MainPage.xaml?", UriKind.Relative));
                }
            }
            else
            {
                NavigationService.Navigate(new Uri("/MainPage.xaml?", UriKind.Relative));
            }
        }

        /// <summary>
        /// Deletes the entry's file only after confirmation and returns to MainPage, leaving the
        /// text box unsaved.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult res = MessageBox.Show("Do you really want to discard this entry?", "Discard Entry", MessageBoxButton.OKCancel);
            if (res == MessageBoxResult.OK)
            {
                IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                String itemArg;
                NavigationContext.QueryString.TryGetValue("item", out itemArg);
                storage.DeleteFile(itemArg);
                NavigationService.Navigate(new Uri("/MainPage.xaml?", UriKind.Relative));
            }
        }

        /// <summary>
        /// Opens Page1 with the stored text, offering to save first when there are unsaved changes,
        /// or shows a notice when there is neither a file nor changes.
        /// </summary>
        private void button5_Click(object sender, RoutedEventArgs e)
        {
            #region navigation query
            String itemArg1;
            NavigationContext.QueryString.TryGetValue("item", out itemArg1);
            String itemArg4;
            NavigationContext.QueryString.TryGetValue("item4", out itemArg4);
            String itemArg5;
            NavigationContext.QueryString.TryGetValue("item5", out itemArg5);
            #endregion
            IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
            if (storage.FileExists(itemArg1))
            {
                if (textwaschanged)
                {
                    MessageBoxResult res = MessageBox.Show("You have made changes to the entry. Save changes before viewing?", "Not Saved", MessageBoxButton.OKCancel);
                    if (res == MessageBoxResult.OK)
                    {
                        // OpenOrCreate keeps the old bytes, so the stream is truncated to zero
                        // before writing; otherwise a shorter text would leave the tail of the
                        // previous one.
                        using (IsolatedStorageFileStream fileStream = storage.OpenFile(itemArg1, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                        {
                            using (var writer = new StreamWriter(fileStream))
                            {
                                fileStream.SetLength(0);
                                fileStream.Flush();
                                writer.Write(textBox1.Text);
                                MessageBox.Show("Your changes have been saved");
                                textwaschanged = false;
                            }
                        }
                    }
                }
                #region get file contents
                // Page1 receives what is on disk, not the text box, so after a declined save the
                // last saved text is shown.
                using (IsolatedStorageFileStream fileStream = storage.OpenFile(itemArg1, FileMode.Open, FileAccess.Read))
                {

                    using (var reader = new StreamReader(fileStream))
                    {
                        var content = reader.ReadToEnd();
                        // For example, item5 "Mon " and content "hi there" give "Mon hi there",
                        // sent as datecontent=Mon%20hi%20there.
                        String dateOutput = itemArg5 + content;
                        String navigationItem = "/Page1.xaml?";
                        navigationItem += "item=" + itemArg1 + "&";
                        navigationItem += "item4=" + itemArg4 + "&";
                        navigationItem += "item5=" + itemArg5 + "&";
                        // Only contents and datecontent are escaped; item, item4 and item5 are
                        // inserted as they came from the query string.
                        navigationItem += "contents=" + Uri.EscapeDataString(content) + "&";
                        navigationItem += "datecontent=" + Uri.EscapeDataString(dateOutput) + "&";
                        NavigationService.Navigate(new Uri(navigationItem, UriKind.Relative));
                    }
                }
                #endregion
            }
            else if (textwaschanged == true)
            {
                MessageBoxResult res = MessageBox.Show("You have made changes to the entry. Save changes before viewing?", "Not Saved", MessageBoxButton.OKCancel);
                if (res == MessageBoxResult.OK)
                {
                    // The file is absent in this branch, so OpenOrCreate makes a new empty file
                    // and no truncation is needed.
                    using (IsolatedStorageFileStream fileStream = storage.OpenFile(itemArg1, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        using (var writer = new StreamWriter(fileStream))
                        {
                            writer.Write(textBox1.Text);
                            MessageBox.Show("Your changes have been saved");
                        }
                    }
                    #region get file contents
                    // Reads back the file just written so that the data sent to Page1 matches the
                    // other branch.
                    using (IsolatedStorageFileStream fileStream = storage.OpenFile(itemArg1, FileMode.Open, FileAccess.Read))
                    {

                        using (var reader = new StreamReader(fileStream))
                        {
                            var content = reader.ReadToEnd();
                            String dateOutput = itemArg5 + content;
                            String navigationItem = "/Page1.xaml?";
                            navigationItem += "item=" + itemArg1 + "&";
                            navigationItem += "item4=" + itemArg4 + "&";
                            navigationItem += "item5=" + itemArg5 + "&";
                            navigationItem += "contents=" + Uri.EscapeDataString(content) + "&";
                            navigationItem += "datecontent=" + Uri.EscapeDataString(dateOutput) + "&";
                            NavigationService.Navigate(new Uri(navigationItem, UriKind.Relative));
                        }
                    }
                    #endregion
                }
            }
            else
            {
                // Shown when there is no stored file and no unsaved text.
                MessageBox.Show("Nothing to view");
            }
        }
        
    }
}
