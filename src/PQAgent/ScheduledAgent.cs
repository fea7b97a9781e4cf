using System;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Scheduler;
using ProgressQuestMetro.Model;
using ProgressQuestMetro.VM;

namespace PQAgent
{
    public class ScheduledAgent : ScheduledTaskAgent
    {
        /// <summary>
        /// Agent that runs a scheduled task
        /// </summary>
        /// <param name="task">
        /// The invoked task
        /// </param>
        /// <remarks>
        /// This method is called when a periodic or resource intensive task is invoked
        /// </remarks>
        protected override void OnInvoke(ScheduledTask task)
        {
            Person person;
            try
            {
                person = DataStore.GetPerson(Guid.Parse(task.Name));
            }
            catch (InvalidOperationException)
            {
                // The hero was deleted or the data file can't be read: nothing to advance, but the
                // scheduler must still be released.
                NotifyComplete();
                return;
            }

            var vm = new NewGuyViewModel(person);

            // A character never updated has no baseline, so no progress is applied; the task still
            // reports completion so the scheduler is released.
            if (person.LastUpdateTime == null)
            {
                NotifyComplete();
                return;
            }

            // The elapsed span is taken before the timestamp is reset, e.g. last update 09:00, now
            // 09:30 gives 1,800,000 ms.
            TimeSpan time = DateTime.Now - person.LastUpdateTime.Value;
            person.LastUpdateTime = DateTime.Now;

            vm.TimerTick(time.TotalMilliseconds);

            DataStore.SavePerson(person);

            // Must be called on every exit path, after saving.
            NotifyComplete();
        }
    }
}
