/*
 * Lists saved characters plus a New game entry and routes taps by the Guid stored in each button's
 * Tag. One fixed tag opens the new-game page and the other the options page, and any other Guid
 * opens Gameplay for that person. Deleting a character removes it from the DataStore and raises a
 * change for Buttons so the bound list is rebuilt.
 */
using System.Windows;
using Microsoft.Phone.Controls;
using System.ComponentModel;
using System;
using ProgressQuestMetro.Model;
using System.Collections.Generic;

namespace ProgressQuestMetro
{
    public partial class MainPage : PhoneApplicationPage, INotifyPropertyChanged
    {
        internal static readonly Guid TagNg = Guid.Parse("C778B0F6-9CD5-420F-AFA1-99D85A399350");
        internal static readonly Guid TagOpt = Guid.Parse("FA72CEB1-0D93-4E23-806B-FBC121373070");

        public MainPage()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// This is an iterator, so each read re-enumerates DataStore.Persons; the New game entry
        /// always comes last.
        /// </summary>
        public IEnumerable<ButtonData> Buttons
        {
            get
            {
                foreach (var person in DataStore.Persons)
                {
                    yield return new ButtonData(person.Name, person.Id);
                }
                yield return new ButtonData("New game", TagNg);
            }
        }

        private void MainButtonClick(object sender, RoutedEventArgs e)
        {
            var button = ((FrameworkElement)sender);
            var cmd = (Guid)button.Tag;
            if (cmd == TagNg)
            {
                NavigationService.Navigate(new Uri("/NewGame.xaml", UriKind.Relative));
            }
            else if (cmd == TagOpt)
            {
                NavigationService.Navigate(new Uri("/Options.xaml", UriKind.Relative));
            }
            else
            {
                // The person's Guid becomes the "user" query value that Gameplay parses on load.
                NavigationService.Navigate(new Uri("/Gameplay.xaml?user=" + cmd, UriKind.Relative));
            }
        }

        private void DeleteButtonClick(object sender, RoutedEventArgs e)
        {
            var button = ((FrameworkElement)sender);
            var cmd = (Guid)button.Tag;
            DataStore.DeletePerson(cmd);
            // Buttons caches no list, so this notification alone makes the binding read it again
            // without the deleted person.
            NotifyPropertyChanged("Buttons");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string p)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(p));
        }

        private void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/About.xaml", UriKind.Relative));
        }
    }

    public class ButtonData
    {
        public string Name { get; set; }
        public Guid Cmd { get; set; }

        public ButtonData(string name, Guid cmd)
        {
            Name = name;
            Cmd = cmd;
        }

        /// <summary>
        /// Collapsed for the two fixed tags and visible for every person id.
        /// </summary>
        public Visibility IsDefault
        {
            get
            {
                if (Cmd == MainPage.TagNg || Cmd == MainPage.TagOpt)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
    }
}
