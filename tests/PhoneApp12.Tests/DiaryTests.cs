/*
 * Drives the diary app end to end through Handset. Each test builds a phone and issues tap,
 * select, type and back commands by element name, then checks three things: the screen text, the
 * console that message boxes print to, and the entry files in isolated storage. The constructor
 * empties the store and captures console output before any phone starts. Answer queues the replies
 * that OK/Cancel boxes read from console input. A second Handset on the same store acts as a
 * relaunch, which is how persistence across launches is checked.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Shell;
using Phone;
using Xunit;

namespace PhoneApp12.Tests
{
    // Each test launches the app as the stand-in phone does, on an emptied isolated store, and works
    // it by element name. They share the store and the console, so they run one at a time.
    public class DiaryTests
    {
        /// <summary>
        /// Everything printed during one test piles up here, so Assert.Contains on it finds any
        /// message box shown so far, not only the latest.
        /// </summary>
        private readonly StringWriter console = new StringWriter();
        private readonly IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

        public DiaryTests()
        {
            // Deletes every file, including whatever a previous launch saved, so that each test
            // starts on the first-launch password page.
            foreach (string file in store.GetFileNames())
                store.DeleteFile(file);
            Console.SetOut(console);
        }

        private static void Do(Handset phone, params string[] commands)
        {
            foreach (string command in commands)
                phone.Do(command);
        }

        // The answers that the message boxes to come will read, in order.
        private static void Answer(string answers)
        {
            // An OKCancel box reads one line, and only "ok" gives OK. With "cancel\nok\n", the
            // first box is cancelled and the second accepted. Once the reader is used up, ReadLine
            // gives null, which counts as Cancel.
            Console.SetIn(new StringReader(answers));
        }

        private Handset LogIn()
        {
            // On an emptied store this lands on the set-password page, so typing and tapping sets
            // the password, and the first test shows this leaves the phone on MainPage.
            var phone = new Handset();
            Do(phone, "type passwordBox1 secret", "tap button1");
            return phone;
        }

        private static void Pick(Handset phone, string month, string day, string year)
        {
            // The three lists take month, day and year as two-digit text. An item that isn't in a
            // list makes Handset print "Not on this page" and leaves that list's selection
            // unchanged.
            Do(phone, "select listBox1 " + month, "select listBox2 " + day, "select listBox3 " + year);
        }

        private void Write(string file, string text)
        {
            // Entries live in files named MM_DD_YY.txt, as the tests use 02_14_15.txt for the date
            // 02/14/15. FileMode.Create overwrites an existing file.
            using (var writer = new StreamWriter(store.OpenFile(file, FileMode.Create, FileAccess.Write)))
                writer.Write(text);
        }

        private string Read(string file)
        {
            using (var reader = new StreamReader(store.OpenFile(file, FileMode.Open, FileAccess.Read)))
                return reader.ReadToEnd();
        }

        [Fact]
        public void PasswordIsSetOnceThenAsked()
        {
            var phone = new Handset();
            Assert.Contains("textBlock1: Set Password\n", phone.Screen());
            phone.Do("tap button1");
            Assert.Contains("Please Enter a password", console.ToString());
            Do(phone, "type passwordBox1 secret", "tap button1");
            Assert.StartsWith("== MainPage ==", phone.Screen());

            // Same store, new launch: the saved password now changes the prompt. A wrong one shows
            // an error and Page3, and the right one reaches MainPage.
            phone = new Handset();
            Assert.Contains("textBlock1: Enter Your Password\n", phone.Screen());
            Do(phone, "type passwordBox1 wrong", "tap button1");
            Assert.Contains("Enter The Correct Password", console.ToString());
            Assert.StartsWith("== Page3 ==", phone.Screen());
            Do(phone, "type passwordBox1 secret", "tap button1");
            Assert.StartsWith("== MainPage ==", phone.Screen());
        }

        [Fact]
        public void ViewOpensTheEditorForAValidDate()
        {
            var phone = LogIn();
            phone.Do("tap button1");
            Assert.Contains("Please enter the date!", console.ToString());
            // 02/30/15 has no such day, and 02/29/13 falls in a non-leap year. Both must be
            // rejected, which the Split count checks as two occurrences (three pieces minus one).
            Pick(phone, "02", "30", "15");
            phone.Do("tap button1");
            Pick(phone, "02", "29", "13");
            phone.Do("tap button1");
            Assert.Equal(2, console.ToString().Split("The Date You Have Entered Is Invalid!").Length - 1);
            Assert.StartsWith("== MainPage ==", phone.Screen());

            Pick(phone, "02", "14", "15");
            phone.Do("tap button1");
            Assert.Contains("textBlock1: 02/14/15\ntextBox1: \n", phone.Screen());
            // Handset splits a command into at most three parts, so the spaces and the ampersand
            // in "Tea & cake" reach the text box intact.
            Do(phone, "type textBox1 Tea & cake", "tap button1");
            Assert.Equal("Tea & cake", Read("02_14_15.txt"));

            Do(phone, "tap button3");
            Pick(phone, "02", "14", "15");
            phone.Do("tap button1");
            Assert.Contains("textBox1: Tea & cake\n", phone.Screen());
        }

        [Fact]
        public void UpdateShowsTheEntryOrOffersToCreateOne()
        {
            Write("02_14_15.txt", "Tea & cake");
            var phone = LogIn();
            Answer("cancel\nok\n");
            // 2016 is a leap year, so 02/29/16 is valid but has no file. The first box is
            // cancelled (the test stays on MainPage), and the second is accepted (the editor
            // opens).
            Pick(phone, "02", "29", "16");
            phone.Do("tap button2");
            Assert.Contains("[File Doesn't Exist] There is no entry", console.ToString());
            Assert.StartsWith("== MainPage ==", phone.Screen());
            phone.Do("tap button2");
            Assert.Contains("== Page2 ==\n", phone.Screen());
            Assert.Contains("textBlock1: 02/29/16\n", phone.Screen());

            phone.Do("tap button3");
            Pick(phone, "02", "14", "15");
            phone.Do("tap button2");
            Assert.StartsWith("== Page1 ==", phone.Screen());
            // The viewer's text block holds the date, then "\r\n\n", then the entry text.
            Assert.Contains("textBlock1: 02/14/15\r\n\nTea & cake\n", phone.Screen());
        }

        [Fact]
        public void SearchListsTheEntriesToEdit()
        {
            var phone = LogIn();
            phone.Do("tap button3");
            Assert.Contains("No Entries Made", console.ToString());

            Write("02_14_15.txt", "Dear diary");
            Write("03_01_16.txt", "Spring & rain");
            phone.Do("tap button3");
            string screen = phone.Screen();
            Assert.Contains("02_14_15", screen);
            Assert.Contains("03_01_16", screen);
            // The list shows bare date names, with no extension and no password entry, even though
            // the store holds more than the two entries.
            Assert.DoesNotContain(".txt", screen);
            Assert.DoesNotContain("password", screen);
            phone.Do("tap button1");
            Assert.Contains("No File Selected!", console.ToString());
            Do(phone, "select listBox1 03_01_16", "tap button1");
            Assert.Contains("textBlock1: 03/01/16\r\n\nSpring & rain\n", phone.Screen());
        }

        [Fact]
        public void EntryViewEditsDeletesAndGoesBack()
        {
            Write("02_14_15.txt", "Tea & cake");
            var phone = LogIn();
            Pick(phone, "02", "14", "15");
            Do(phone, "tap button2", "tap button1");
            Assert.StartsWith("== Page2 ==", phone.Screen());
            Assert.Contains("textBlock1: 02/14/15\ntextBox1: Tea & cake\n", phone.Screen());
            Do(phone, "back", "tap button3");
            Assert.StartsWith("== MainPage ==", phone.Screen());

            Answer("cancel\nok\n");
            Pick(phone, "02", "14", "15");
            // The first tap opens the viewer because the file exists. The second asks to delete,
            // and the cancel keeps the file, so only the third tap, answered ok, removes it.
            Do(phone, "tap button2", "tap button2");
            Assert.True(store.FileExists("02_14_15.txt"));
            phone.Do("tap button2");
            Assert.False(store.FileExists("02_14_15.txt"));
            Assert.StartsWith("== MainPage ==", phone.Screen());
        }

        [Fact]
        public void EditorClearsAndSavesBeforeViewing()
        {
            var phone = LogIn();
            Pick(phone, "02", "14", "15");
            Do(phone, "tap button1", "tap button5");
            Assert.Contains("Nothing to view", console.ToString());
            Do(phone, "type textBox1 Dear diary", "tap button2");
            Assert.Contains("textBox1: \n", phone.Screen());

            Answer("ok\nok\n");
            // Leaving for the viewer with unsaved text raises "Not Saved". Answering ok leads to
            // the viewer, and the final Read shows that the second ok saved the new text.
            Do(phone, "type textBox1 Tea & cake", "tap button5");
            Assert.Contains("[Not Saved] You have made changes", console.ToString());
            Assert.Contains("textBlock1: 02/14/15\r\n\nTea & cake\n", phone.Screen());

            Do(phone, "tap button1", "type textBox1 Bye & bye", "tap button5");
            Assert.Equal("Bye & bye", Read("02_14_15.txt"));
            Assert.Contains("textBlock1: 02/14/15\r\n\nBye & bye\n", phone.Screen());
        }

        [Fact]
        public void EditorAsksBeforeLeavingAndDiscards()
        {
            Write("02_14_15.txt", "Dear diary");
            var phone = LogIn();
            Pick(phone, "02", "14", "15");
            Answer("cancel\nok\nok\n");
            // Leaving with changes asks first: cancel keeps Page2, and ok saves "Changed" and
            // returns. The third ok confirms button4, after which the entry file is gone.
            Do(phone, "tap button1", "type textBox1 Changed", "tap button3");
            Assert.StartsWith("== Page2 ==", phone.Screen());
            phone.Do("tap button3");
            Assert.Equal("Changed", Read("02_14_15.txt"));
            Assert.StartsWith("== MainPage ==", phone.Screen());

            Pick(phone, "02", "14", "15");
            Do(phone, "tap button1", "tap button4");
            Assert.False(store.FileExists("02_14_15.txt"));
            Assert.StartsWith("== MainPage ==", phone.Screen());
        }

        [Fact]
        public void BackOnTheDatePickerClosesTheApp()
        {
            var phone = LogIn();
            bool closing = false;
            PhoneApplicationService.Current.Closing += (sender, e) => closing = true;
            Pick(phone, "02", "14", "15");
            // Handset closes the app only when the page doesn't cancel Back and no page lies
            // behind MainPage. In that case it raises Closing, which the handler records.
            Do(phone, "tap button1", "tap button3", "back");
            Assert.True(phone.Closed);
            Assert.True(closing);
        }
    }
}
