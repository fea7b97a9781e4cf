/*
 * Drives character creation. The page builds a fresh Person wrapped in a NewGuyViewModel and binds
 * to it, so name generation, stat rolls and the race and class pickers all edit that one model.
 * The step 1 and step 2 panels and the two picker lists are shown and hidden in place, and the
 * back key closes whichever is open before it leaves the page. Confirming fills the starting
 * level, maxima, weapon, gold and prologue queue, saves the person, navigates to Gameplay with its
 * id and drops this page from the back stack.
 */
using System;
using System.Linq;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using ProgressQuestMetro.Model;
using ProgressQuestMetro.VM;
using PQAgent;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.ComponentModel;

namespace ProgressQuestMetro
{
    public partial class NewGame : PhoneApplicationPage
    {
        NewGuyViewModel m_ViewModel;
        Person m_Person;

        public NewGame()
        {
            InitializeComponent();
            m_Person = new Person();
            m_ViewModel = new NewGuyViewModel(m_Person);
            DataContext = m_ViewModel;
        }

        private void GenerateNameBtnClick(object sender, RoutedEventArgs e)
        {
            ((NewGuyViewModel)DataContext).TraitsVM.Name = AppService.GenerateName();
        }

        private void SoldOut(object sender, RoutedEventArgs e)
        {
            var vm = (NewGuyViewModel)DataContext;
            vm.TraitsVM.Level = 1;
            // Starting maximum is a random 0 to 7 plus CON / 6, so CON 14 gives 2 to 9.
            vm.StatsVM.HPMax = AppService.Random.Next(8) + vm.StatsVM.CON / 6;
            // Same rule for MP with INT: INT 18 gives 3 to 10.
            vm.StatsVM.MPMax = AppService.Random.Next(8) + vm.StatsVM.INT / 6;
            vm.EquipmentsVM.Weapon = "Sharp Stick";
            vm.TraitsVM.ExpBar.Value = 0d;
            vm.InventoryVM.Add("Gold", 0);
            vm.Task("Loading.", "Loading.", 2000);
            vm.Q("task|10|Experiencing an enigmatic and foreboding night vision");
            vm.Q("task|6|Much is revealed about that wise old bastard you'd underestimated");
            vm.Q("task|6|A shocking series of events leaves you alone and bewildered, but resolute");
            vm.Q("task|4|Drawing upon an unexpected reserve of determination, you set out on a long and dangerous journey");
            vm.Q("task|2|Loading");
            // 26 is the sum of the four prologue entries before "Loading", 10 + 6 + 6 + 4, so the
            // prologue ends with the fourth; the plot bar length is tied to these entries, so change
            // both together.
            vm.PlotBar.MaxValue = 26d;
            // The Plot goes both to the Person, which is what gets saved, and, as a PlotViewModel,
            // to the view model's list.
            var plot = new Plot() { IsFinished = false, Name = "Prologue" };
            m_Person.Plots.Add(plot);
            vm.Plots.Add(new PlotViewModel(plot));
            DataStore.SavePerson(m_Person);
            // The handler is hooked before Navigate so that it runs once the Gameplay page is
            // reached.
            NavigationService.Navigated += NavigationService_Navigated;
            NavigationService.Navigate(new Uri("/Gameplay.xaml?user=" + m_Person.Id, UriKind.Relative));
        }

        private void NavigationService_Navigated(object sender, NavigationEventArgs e)
        {
            // The handler unhooks itself first so it fires for this one navigation only; removing
            // the back entry drops NewGame, so Back from Gameplay skips the finished creation
            // screen.
            NavigationService.Navigated -= NavigationService_Navigated;
            NavigationService.RemoveBackEntry();
        }

        private void Roll(object sender, RoutedEventArgs e)
        {
            ((NewGuyViewModel)DataContext).StatsVM.RollEm();
        }

        private void ToStep2(object sender, RoutedEventArgs e)
        {
            Step2.Visibility = Visibility.Visible;
            Step1.Visibility = Visibility.Collapsed;
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // The three checks are separate ifs, so one press closes every open panel; if none is
            // open, e.Cancel stays false and the page is left.
            if (Step2.Visibility == Visibility.Visible)
            {
                Step1.Visibility = Visibility.Visible;
                Step2.Visibility = Visibility.Collapsed;
                e.Cancel = true;
            }
            if (RacesSelector.Visibility == Visibility.Visible)
            {
                RacesSelector.Visibility = Visibility.Collapsed;
                PageTitle.Text = "new game";
                e.Cancel = true;
            }
            if (KlassSelector.Visibility == Visibility.Visible)
            {
                KlassSelector.Visibility = Visibility.Collapsed;
                PageTitle.Text = "new game";
                e.Cancel = true;
            }
        }

        private void RaceSelectorShow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clearing the selection lets a second pick of the same race still raise
            // SelectionChanged; any event raised by this clear carries null, which RacesSelected
            // ignores.
            RacesSelector.SelectedItem = null;
            PageTitle.Text = "choose race";
            RacesSelector.Visibility = Visibility.Visible;
        }

        private void KlassSelectorShow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            KlassSelector.SelectedItem = null;
            PageTitle.Text = "choose class";
            KlassSelector.Visibility = Visibility.Visible;
        }

        private void RacesSelected(object sender, SelectionChangedEventArgs e)
        {
            var sel = (string)RacesSelector.SelectedItem;
            if (sel == null)
                return;
            RacesSelector.Visibility = System.Windows.Visibility.Collapsed;
            // Maps the chosen string to its index in Races; with no match Race keeps its value,
            // and with repeated names the last index wins.
            for (int i = 0; i < m_ViewModel.TraitsVM.Races.Count(); i++)
            {
                if (m_ViewModel.TraitsVM.Races.ElementAt(i) == sel)
                    m_ViewModel.TraitsVM.Race = i;
            }
            PageTitle.Text = "new game";
        }

        private void KlassesSelected(object sender, SelectionChangedEventArgs e)
        {
            // Null arrives when KlassSelectorShow clears the selection, so the list stays open
            // until a real pick is made.
            var sel = (string)KlassSelector.SelectedItem;
            if (sel == null)
                return;
            KlassSelector.Visibility = System.Windows.Visibility.Collapsed;
            for (int i = 0; i < m_ViewModel.TraitsVM.Klasses.Count(); i++)
            {
                if (m_ViewModel.TraitsVM.Klasses.ElementAt(i) == sel)
                    m_ViewModel.TraitsVM.Klass = i;
            }
            PageTitle.Text = "new game";
        }
    }
}
