/*
 * Drives heroes through the game with simulated time. Each test starts from Hero.SoldOut or
 * Hero.Adventurer, then either advances the clock with TimerTick in milliseconds or runs the
 * current task to its end with Hero.FinishTask. It then checks bars, lists and counts of change
 * notifications. Captions logs the task caption each time the view model reports a change, which
 * lets a test check the order in which tasks were shown.
 */
using System.Collections.Generic;
using System.Linq;
using ProgressQuestMetro.Model;
using ProgressQuestMetro.VM;
using Xunit;

namespace PQAgent.Tests
{
    public class GameTests
    {
        private static List< string > Captions( NewGuyViewModel vm )
        {
            var captions = new List< string >();
            // Records KillSimpleText on every PropertyChanged the view model raises, whichever
            // property changed.
            vm.PropertyChanged += ( s, e ) => captions.Add( vm.KillSimpleText );
            return captions;
        }

        [Fact]
        public void ProloguePlaysInQueueOrderThenStartsActI()
        {
            var vm = Hero.SoldOut( new Person() );
            var captions = Captions( vm );

            // This is 1500 ms of the 2000 ms "Loading." task that SoldOut starts, so the bar
            // stands at 1500 and the caption has not changed yet.
            vm.TimerTick( 1500 );
            Assert.Equal( 1500, vm.TaskBar.Value );
            Assert.Equal( "Loading.", vm.KillSimpleText );

            // Together with the first tick this makes 30000 ms: the 500 ms left of Loading, then
            // the queued tasks of 10, 6, 6, 4 and 2 s, which add up to 28 s. The clock therefore
            // ends just as the first kill starts.
            vm.TimerTick( 28500 );
            Assert.Equal( new[] { "Experiencing", "Much", "A", "Drawing", "Loading" },
                          captions.Take( 5 ).Select( v => v.Split( ' ' )[ 0 ] ) );
            Assert.StartsWith( "Executing a ", captions.Last() );
            Assert.Equal( new[] { "Prologue", "Act I" }, vm.Plots.Select( v => v.Name ) );
            Assert.True( vm.Plots[ 0 ].IsFinished );
            Assert.False( vm.Plots[ 1 ].IsFinished );
            Assert.Equal( 2, vm.PlotBar.Value );
            Assert.True( vm.PlotBar.MaxValue > 26 );
        }

        [Fact]
        public void LongAdventureKillsSellsBuysLevelsAndCompletesQuestsAndActs()
        {
            var vm = Hero.Adventurer();
            int total = vm.StatsVM.Total, hp = vm.StatsVM.HPMax;
            var captions = Captions( vm );

            vm.TimerTick( 10*60*60*1000 );

            int levels = vm.TraitsVM.Level - 1;
            Assert.True( levels > 0 );
            // The check uses "at least" because, by FullExperienceBarLevelsUp, each level adds 2
            // stat points, and by FullQuestBarFinishesAndRewardsTheQuestAndGivesANewOne a quest
            // reward may add one more.
            Assert.True( vm.StatsVM.Total >= total + 2*levels );
            Assert.True( vm.StatsVM.HPMax > hp );
            Assert.NotEmpty( vm.Spells );
            foreach( var start in new[] { "Executing a ", "Heading to market", "Selling ", "Negotiating purchase" } )
                Assert.Contains( captions, v => v.StartsWith( start ) );
            Assert.True( vm.Quests.Count >= 2 && vm.Quests[ 0 ].IsFinished );
            Assert.True( vm.Plots.Count >= 3 && vm.Plots[ 1 ].IsFinished );
        }

        [Fact]
        public void KillDropsLootAndMovesExperienceQuestAndPlot()
        {
            var vm = Hero.Adventurer();
            // The monster's name is whatever follows the "Executing a " prefix, and it is looked
            // up by field 0 in K.Monsters.
            string monster = vm.KillSimpleText.Substring( "Executing a ".Length );
            double seconds = vm.TaskBar.MaxValue/1000, exp = vm.TraitsVM.ExpBar.Value, plot = vm.PlotBar.Value;

            Hero.FinishTask( vm );

            string entry = K.Monsters.First( v => AppService.Split( v, 0 ) == monster );
            // The kill is expected to last 4 + 2 × level seconds. For example, a Goblin (level 1)
            // takes 6000 ms and a Dragon (level 22) takes 48000 ms.
            Assert.Equal( ( 4 + 2*int.Parse( AppService.Split( entry, 1 ) ) )*1000, seconds*1000 );
            Assert.Contains( vm.InventoryVM.Items, v => v.Name == AppService.Split( entry, 2 ) && v.Count == 1 );
            Assert.Equal( 1, vm.EncumBar.Value );
            // Both the experience bar and the plot bar grow by the task's length in seconds.
            Assert.Equal( exp + seconds, vm.TraitsVM.ExpBar.Value );
            Assert.Equal( plot + seconds, vm.PlotBar.Value );
            // The first kill gives the first quest, with its bar at 0.
            Assert.Single( vm.Quests );
            Assert.Equal( 0, vm.QuestBar.Value );
        }

        [Fact]
        public void FullInventoryGoesToMarketAndSellsEveryStack()
        {
            var vm = Hero.Adventurer();
            // Adding capacity − 2 items and then 1 more leaves the bar one short of full. The drop
            // from the kill finished next fills it, and the test expects a trip to market to
            // follow.
            vm.InventoryVM.Add( "rat tail", (int) vm.EncumBar.MaxValue - 2 );
            vm.InventoryVM.Add( "old bone", 1 );
            Hero.FinishTask( vm );
            Assert.StartsWith( "Heading to market", vm.KillSimpleText );
            // The stack count leaves out the Gold stack that SoldOut created.
            int stacks = vm.InventoryVM.Items.Count - 1;
            int items = (int) vm.EncumBar.Value;

            // Allows 4 s of travel plus 1 s for each stack sold.
            vm.TimerTick( 4000 + 1000*stacks );

            Assert.Equal( new[] { "Gold" }, vm.InventoryVM.Items.Select( v => v.Name ) );
            // Each item is expected to sell for 2 × level gold. For example, at level 1 ten items
            // give 20 gold, starting from 0.
            Assert.Equal( items*2*vm.TraitsVM.Level, vm.InventoryVM.Gold );
            Assert.Equal( 0, vm.EncumBar.Value );
        }

        [Fact]
        public void GoldBuysOnePieceOfEquipment()
        {
            var vm = Hero.Adventurer();
            // 1000 gold is enough that the next task is a purchase, not another kill.
            vm.InventoryVM.Add( "Gold", 1000 );
            Hero.FinishTask( vm );
            Assert.StartsWith( "Negotiating purchase", vm.KillSimpleText );
            int changes = 0;
            vm.EquipmentsVM.PropertyChanged += ( s, e ) => changes++;

            vm.TimerTick( 5000 );

            Assert.Equal( 1000 - vm.TraitsVM.EquipPrice(), vm.InventoryVM.Gold );
            Assert.Equal( 1, changes );
        }

        [Fact]
        public void FullExperienceBarLevelsUp()
        {
            var vm = Hero.Adventurer();
            // One short of full, so the kill finished next (at least 6 s) overflows the bar.
            vm.TraitsVM.ExpBar.Value = vm.TraitsVM.ExpBar.MaxValue - 1;
            int total = vm.StatsVM.Total, hp = vm.StatsVM.HPMax, mp = vm.StatsVM.MPMax;
            int con = vm.StatsVM.CON, intelligence = vm.StatsVM.INT;

            Hero.FinishTask( vm );

            Assert.Equal( 2, vm.TraitsVM.Level );
            Assert.Equal( 0, vm.TraitsVM.ExpBar.Value );
            Assert.Equal( TraitsViewModel.LevelUpTime( 2 ), vm.TraitsVM.ExpBar.MaxValue );
            // The HP gain is expected to be CON/3 plus 1 to 4. For example, CON 12 gives a gain of
            // 5 to 8.
            Assert.InRange( vm.StatsVM.HPMax - hp, con/3 + 1, con/3 + 4 );
            Assert.InRange( vm.StatsVM.MPMax - mp, intelligence/3 + 1, intelligence/3 + 4 );
            Assert.Equal( total + 2, vm.StatsVM.Total );
            Assert.Equal( 1, vm.Spells.Sum( v => v.Level ) );
        }

        [Fact]
        public void FullQuestBarFinishesAndRewardsTheQuestAndGivesANewOne()
        {
            var person = new Person();
            var vm = Hero.Adventurer( person );
            Hero.FinishTask( vm );
            // One short of full, so the next kill finishes the quest.
            vm.QuestBar.Value = vm.QuestBar.MaxValue - 1;
            int total = vm.StatsVM.Total, equipment = 0;
            vm.EquipmentsVM.PropertyChanged += ( s, e ) => equipment++;

            Hero.FinishTask( vm );

            Assert.Equal( 2, vm.Quests.Count );
            Assert.True( vm.Quests[ 0 ].IsFinished );
            Assert.Equal( "Exterminate the " + AppService.Split( K.Monsters[ vm.Quests[ 1 ].MonsterId ], 0 ),
                          vm.Quests[ 1 ].Caption );
            Assert.Equal( vm.Quests[ 1 ].Caption, person.FQuest.Caption );
            Assert.Equal( 0, vm.QuestBar.Value );
            Assert.True( vm.QuestBar.MaxValue > 0 );
            // The reward is one spell level, one piece of equipment or one stat point.
            Assert.Equal( 1, vm.Spells.Sum( v => v.Level ) + equipment + vm.StatsVM.Total - total );
        }

        [Fact]
        public void FullPlotBarCompletesTheActWithEquipment()
        {
            var vm = Hero.Adventurer();
            // One short of full, so the next kill completes Act I.
            vm.PlotBar.Value = vm.PlotBar.MaxValue - 1;
            double max = vm.PlotBar.MaxValue;
            int equipment = 0;
            vm.EquipmentsVM.PropertyChanged += ( s, e ) => equipment++;

            Hero.FinishTask( vm );

            Assert.Equal( new[] { "Prologue", "Act I", "Act II" }, vm.Plots.Select( v => v.Name ) );
            Assert.True( vm.Plots[ 1 ].IsFinished );
            Assert.Equal( 0, vm.PlotBar.Value );
            // The bar for the next act is expected to be longer than the one just completed.
            Assert.True( vm.PlotBar.MaxValue > max );
            Assert.Equal( 1, equipment );
        }
    }
}
