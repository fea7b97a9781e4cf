/*
 * Builds heroes the way a new game starts: random HP and MP, a starter weapon, an empty Gold
 * stack, a 2 s loading task, and five prologue tasks queued as "task|seconds|caption". It also
 * adds the Prologue plot, whose bar is 26 s long, the sum of the first four queued durations.
 * Adventurer then plays through that start, and FinishTask jumps to the end of whatever task is
 * running.
 */
using PQAgent;
using ProgressQuestMetro.Model;
using ProgressQuestMetro.VM;
using Xunit;

// The tests share the isolated-storage file "data".
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace PQAgent.Tests
{
    /// <summary>
    /// Heroes set up as the NewGame page's SoldOut does.
    /// </summary>
    internal static class Hero
    {
        public static NewGuyViewModel SoldOut( Person person )
        {
            var vm = new NewGuyViewModel( person );
            vm.TraitsVM.Level = 1;
            // A roll of 0 to 7 plus CON/6. For example, CON 12 with a roll of 3 gives 5.
            vm.StatsVM.HPMax = AppService.Random.Next( 8 ) + vm.StatsVM.CON/6;
            vm.StatsVM.MPMax = AppService.Random.Next( 8 ) + vm.StatsVM.INT/6;
            vm.EquipmentsVM.Weapon = "Sharp Stick";
            vm.TraitsVM.ExpBar.Value = 0d;
            // Adding 0 gold creates the Gold stack first, so it leads the inventory, as StoreTests
            // expects with "Gold:0". Gold does not count toward encumbrance, so the bar stays at
            // 0.
            vm.InventoryVM.Add( "Gold", 0 );
            vm.Task( "Loading.", "Loading.", 2000 );
            vm.Q( "task|10|Experiencing an enigmatic and foreboding night vision" );
            vm.Q( "task|6|Much is revealed about that wise old bastard you'd underestimated" );
            vm.Q( "task|6|A shocking series of events leaves you alone and bewildered, but resolute" );
            vm.Q( "task|4|Drawing upon an unexpected reserve of determination, you set out on a long and dangerous journey" );
            vm.Q( "task|2|Loading" );
            vm.PlotBar.MaxValue = 26d;
            var plot = new Plot {IsFinished = false, Name = "Prologue"};
            person.Plots.Add( plot );
            vm.Plots.Add( new PlotViewModel( plot ) );
            return vm;
        }

        /// <summary>
        /// A hero past the prologue (30 s), at the start of its first kill.
        /// </summary>
        public static NewGuyViewModel Adventurer( Person person = null )
        {
            var vm = SoldOut( person ?? new Person() );
            // 30000 ms covers the 2 s of loading plus the 28 s of queued tasks.
            vm.TimerTick( 30000 );
            return vm;
        }

        public static void FinishTask( NewGuyViewModel vm )
        {
            // Ticks exactly the time left on the task bar, so the task ends on this tick.
            vm.TimerTick( vm.TaskBar.MaxValue - vm.TaskBar.Value );
        }
    }
}
