/*
 * Runs a saved character's game while the page is open. The load handler fetches the person named
 * by the "user" query value, catches up the time since its last save, and starts a 0.1 s timer
 * that feeds real elapsed milliseconds to the view model. Leaving the page, or the app being
 * deactivated, stops the timer. Leaving also stamps and saves the person and, outside trial mode,
 * registers a periodic background task named by the person's id. App activation restarts the
 * timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Threading;
using ProgressQuestMetro.VM;
using ProgressQuestMetro.Model;
using PQAgent;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Marketplace;

namespace ProgressQuestMetro
{
    public partial class Gameplay : PhoneApplicationPage
    {
        NewGuyViewModel m_ViewModel;
        Person m_Person;
        DispatcherTimer m_DispatcherTimer;
        DateTime? lastTime = null;
        bool m_IsTrial;

        public Gameplay()
        {
            m_IsTrial = new LicenseInformation().IsTrial();

            InitializeComponent();

            Loaded += new RoutedEventHandler(Gameplay_Loaded);

            // Only the first registered ScheduledTask is removed, and it goes through RemoveAgent
            // so a failure is ignored.
            var firstAction = ScheduledActionService.GetActions<ScheduledTask>().FirstOrDefault();
            if (firstAction != null)
                RemoveAgent(firstAction.Name);

            PhoneApplicationService.Current.Activated += new EventHandler<ActivatedEventArgs>(Current_Activated);
            PhoneApplicationService.Current.Deactivated += new EventHandler<DeactivatedEventArgs>(Current_Deactivated);
        }

        void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            Stop();
        }

        void Current_Activated(object sender, ActivatedEventArgs e)
        {
            Start();
        }

        private void Gameplay_Loaded(object sender, RoutedEventArgs e)
        {
            // Guid.Parse throws if the value is not a Guid; MainPage and NewGame both pass a
            // person id here.
            var id = Guid.Parse(NavigationContext.QueryString["user"]);
            m_ViewModel = new NewGuyViewModel(m_Person = DataStore.GetPerson(id));
            if (m_Person.LastUpdateTime.HasValue)
            {
                // Catch-up for time spent away: 90 minutes since the last save reaches TimerTick
                // as a single call of 5,400,000 ms.
                TimeSpan away = DateTime.Now - m_Person.LastUpdateTime.Value;
                m_ViewModel.TimerTick(away.TotalMilliseconds);
            }
            DataContext = m_ViewModel;
            Start();
            mpb.UpdateLayout();
            // In trial mode the prompt appears on every load; OK opens the app's Marketplace
            // detail page.
            if (m_IsTrial && MessageBox.Show("You wouldn't progress when app is closed in trial mode. Do you want to buy full version?", "Information", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                var task = new MarketplaceDetailTask();
                task.Show();
            }
        }

        public void Start()
        {
            // Each Start makes a new timer, so a running one is stopped first; else it keeps ticking
            // and time is counted twice.
            if (m_DispatcherTimer != null)
                Stop();
            m_DispatcherTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(0.1) };
            m_DispatcherTimer.Tick += new EventHandler(m_DispatcherTimer_Tick);
            m_DispatcherTimer.Start();
        }

        void m_DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The first tick after Start only records the time; Stop clears lastTime, as the load
            // handler catches up the time away.
            var last = lastTime;
            var now = DateTime.Now;
            lastTime = now;
            if (last.HasValue)
            {
                // The real gap is passed rather than the 100 ms interval, so a tick that fires
                // late at 130 ms still counts 130 ms.
                var ms = (now - last.Value).TotalMilliseconds;
                m_ViewModel.TimerTick(ms);
            }
        }

        public void Stop()
        {
            m_DispatcherTimer.Tick -= m_DispatcherTimer_Tick;
            m_DispatcherTimer.Stop();
            lastTime = null;
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            Stop();
            // Back leaves this page for good: it lets go of the app-wide events.
            if (e.NavigationMode == NavigationMode.Back)
            {
                PhoneApplicationService.Current.Activated -= Current_Activated;
                PhoneApplicationService.Current.Deactivated -= Current_Deactivated;
            }
            // The load handler reads this stamp on the next visit to catch up the time away.
            m_Person.LastUpdateTime = DateTime.Now;
            DataStore.SavePerson(m_Person);
            if (!m_IsTrial)
            {
                StartAgent();
            }
        }

        private void StartAgent()
        {
            var task = new PeriodicTask(m_Person.Id.ToString());
            // Expiry sits one minute under 14 days from now, so each departure from the page
            // starts a fresh two-week span.
            task.ExpirationTime = DateTime.Now + TimeSpan.FromDays(14) - TimeSpan.FromMinutes(1);
            task.Description = "Progress Quest - " + m_Person.Name;
            // A task left from an earlier visit of this page would make Add fail and keep its old
            // expiry.
            RemoveAgent(task.Name);
            try
            {
                ScheduledActionService.Add(task);
            }
            catch (System.InvalidOperationException exception)
            {
                // Only this message text gets a notice; any other InvalidOperationException is
                // caught with no message.
                if (exception.Message.Contains("BNS Error: The action is disabled"))
                {
                    MessageBox.Show("Background agents for this application have been disabled by the user.");
                }
            }
        }

        private void RemoveAgent(string name)
        {
            // Every exception from Remove is ignored, so callers need not check whether a task
            // with that name exists.
            try
            {
                ScheduledActionService.Remove(name);
            }
            catch (Exception)
            {
            }
        }
    }
}
