/*
 * Saves, loads and deletes heroes through DataStore, and runs ScheduledAgent the way the scheduler
 * would, passing the hero's id as the task name. The tests share one storage file and run one at a
 * time because of the assembly attribute in Hero.cs.
 */
using System;
using System.Linq;
using Microsoft.Phone.Scheduler;
using ProgressQuestMetro.Model;
using Xunit;

namespace PQAgent.Tests
{
    public class StoreTests
    {
        [Fact]
        public void SaveLoadAndDeleteKeepTheQueueTaskAndInventory()
        {
            var person = new Person();
            var vm = Hero.SoldOut( person );
            // After 2500 ms, 2000 ms finishes Loading and 500 ms goes into the 10 s task. That
            // leaves the current task at position 500 of 10000, with four entries still queued.
            vm.TimerTick( 2500 );
            vm.InventoryVM.Add( "rat tail", 3 );
            DataStore.SavePerson( person );
            // Saving the same hero twice must still leave only one stored entry.
            DataStore.SavePerson( person );

            Assert.Single( DataStore.Persons, v => v.Id == person.Id );
            var loaded = DataStore.GetPerson( person.Id );
            Assert.Equal( person.Name, loaded.Name );
            Assert.Equal( 4, loaded.Q.Count );
            Assert.StartsWith( "task|6|Much", loaded.Q.Dequeue() );
            Assert.Equal( person.FCurrentTask.Name, loaded.FCurrentTask.Name );
            Assert.Equal( 500, loaded.FCurrentTask.Position );
            Assert.Equal( 10000, loaded.FCurrentTask.Duration );
            Assert.Equal( new[] { "Gold:0", "rat tail:3" }, loaded.Inventory.Select( v => v.Name + ":" + v.Count ) );

            DataStore.DeletePerson( person.Id );
            Assert.DoesNotContain( DataStore.Persons, v => v.Id == person.Id );
            Assert.Throws< InvalidOperationException >( () => DataStore.GetPerson( person.Id ) );
        }

        [Fact]
        public void AgentAdvancesAStoredHeroBy30MinutesAndSavesIt()
        {
            var person = new Person();
            Hero.SoldOut( person );
            // Backdating by 30 minutes gives the agent more than enough time to play through the
            // remaining prologue and into Act I.
            person.LastUpdateTime = DateTime.Now.AddMinutes( -30 );
            DataStore.SavePerson( person );

            Assert.True( new ScheduledAgent().Invoke( new PeriodicTask( person.Id.ToString() ) ) );

            var loaded = DataStore.GetPerson( person.Id );
            // The agent is expected to stamp the save time as now.
            Assert.InRange( loaded.LastUpdateTime.Value, DateTime.Now.AddMinutes( -1 ), DateTime.Now );
            Assert.Equal( 0, loaded.Q.Count );
            Assert.Equal( "Act I", loaded.Plots.Last().Name );
            Assert.NotEmpty( loaded.Quests );
            DataStore.DeletePerson( person.Id );
        }

        [Fact]
        public void AgentLeavesANeverUpdatedOrDeletedHeroAndCompletes()
        {
            var person = new Person();
            Hero.SoldOut( person );
            // LastUpdateTime is never set here, and the agent is expected to leave such a hero
            // untouched: five tasks still queued and position 0.
            DataStore.SavePerson( person );

            Assert.True( new ScheduledAgent().Invoke( new PeriodicTask( person.Id.ToString() ) ) );

            var loaded = DataStore.GetPerson( person.Id );
            Assert.Null( loaded.LastUpdateTime );
            Assert.Equal( 5, loaded.Q.Count );
            Assert.Equal( 0, loaded.FCurrentTask.Position );
            DataStore.DeletePerson( person.Id );
            // The agent is expected to report completion even when the hero has been deleted.
            Assert.True( new ScheduledAgent().Invoke( new PeriodicTask( person.Id.ToString() ) ) );
        }
    }
}
