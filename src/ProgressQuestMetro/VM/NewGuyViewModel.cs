/*
 * Advances a hero through time and builds the view models that pages bind to, all over one shared
 * Person. TimerTick is the driver: whenever the current task fills, Finish applies its reward by
 * the task type, and Next picks the following task from the queue, the inventory, the encumbrance,
 * the gold, or else a monster. Rewards go through the sub view models and bars, so pages see them.
 * Plot and quest lists are kept twice, in Person and in the observable wrappers, and Plot and
 * NextQuest add each new entry to both.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PQAgent;
using ProgressQuestMetro.Model;

namespace ProgressQuestMetro.VM
{
    /// <summary>
    /// View model of the NewGame and Gameplay pages and of the agent: the hero's parts for binding,
    /// and TimerTick, which plays the hero on by the time given.
    /// </summary>
    public class NewGuyViewModel : ViewModelBase
    {
        private readonly Person m_Person;

        public NewGuyViewModel( Person person )
        {
            m_Person = person;
            TraitsVM = new TraitsViewModel( person );
            StatsVM = new StatsViewModel( person );
            EquipmentsVM = new EquipmentsViewModel( person );
            // EncumBar is built before InventoryVM because the inventory adjusts this same bar on
            // every Add and SellFirst.
            EncumBar = new ProgressViewModel( person.EncumBar );
            InventoryVM = new InventoryViewModel( person, EncumBar );
            TaskBar = new ProgressViewModel( person.TaskBar );
            PlotBar = new ProgressViewModel( person.PlotBar );
            QuestBar = new ProgressViewModel( person.QuestBar );
            Plots = new ObservableCollection< PlotViewModel >( person.Plots.Select( v => new PlotViewModel( v ) ) );
            Quests = new ObservableCollection< QuestViewModel >( person.Quests.Select( v => new QuestViewModel( v ) ) );
        }

        public TraitsViewModel TraitsVM { get; private set; }

        public StatsViewModel StatsVM { get; private set; }

        public EquipmentsViewModel EquipmentsVM { get; private set; }

        public InventoryViewModel InventoryVM { get; private set; }

        public ProgressViewModel TaskBar { get; private set; }

        public ProgressViewModel PlotBar { get; private set; }

        public ProgressViewModel QuestBar { get; private set; }

        public ProgressViewModel EncumBar { get; private set; }

        public ObservableCollection< PlotViewModel > Plots { get; private set; }

        public ObservableCollection< QuestViewModel > Quests { get; private set; }

        public ObservableCollection< Spell > Spells
        {
            get { return m_Person.Spells; }
        }

        public string KillSimpleText
        {
            get { return m_Person.KillSimpleText; }
            set
            {
                m_Person.KillSimpleText = value;
                NotifyPropertyChanged( "KillSimpleText" );
            }
        }

        /// <summary>
        /// Starts a new current task; its type tells what its end does.
        /// </summary>
        public void Task( string name, string type, int durationMs )
        {
            // The current task is reused and its fields overwritten, and the task bar is reset
            // with it.
            var task = m_Person.FCurrentTask;
            task.Name = name;
            task.Type = type;
            task.Duration = durationMs;
            task.Position = 0;
            TaskBar.MaxValue = durationMs;
            TaskBar.Value = 0;
            KillSimpleText = name;
        }

        /// <summary>
        /// Queues a "type|seconds|caption" entry, played before the hero picks tasks itself.
        /// </summary>
        public void Q( string entry )
        {
            // Queued entries are read by Next, which takes field 2 as the caption, field 0 as the
            // type and field 1 as seconds. For example, "task|10|Loading" becomes a 10000 ms task
            // whose end advances the plot.
            m_Person.Q.Enqueue( entry );
        }

        /// <summary>
        /// Moves the current task on by ms. What is left of ms when a task is done carries into the
        /// next one, so a long span runs through as many tasks as fit.
        /// </summary>
        public void TimerTick( double ms )
        {
            var task = m_Person.FCurrentTask;
            // A single call can end several tasks. From position 3000 of 4000 with ms 2500, the
            // first task ends and 1500 is left. A following 1000 ms task also ends, leaving 500 as
            // the position of the next one.
            while( task.Position + ms >= task.Duration )
            {
                // Math.Max keeps ms from growing when the position already passed the duration.
                ms -= Math.Max( task.Duration - task.Position, 0 );
                string type = task.Type;
                // A null type becomes "" so Split has a string to work on. The seconds are whole,
                // so a 4500 ms task counts as 4.
                Finish( type ?? "", task.Duration/1000 );
                Next( type );
            }
            task.Position += ms;
            TaskBar.Value = task.Position;
        }

        private void Finish( string type, int seconds )
        {
            // Only field 0 picks the case. "market" and unknown types reward nothing and only lead
            // into Next.
            switch( AppService.Split( type, 0 ) )
            {
                case "task":
                    Plot( seconds );
                    break;
                case "kill":
                    // A kill type carries the monster's index, so "kill|3" means K.Monsters[3].
                    Kill( K.Monsters[ int.Parse( AppService.Split( type, 1 ) ) ], seconds );
                    break;
                case "sell":
                    // Each item of the first non-gold stack sells for twice the hero's level.
                    InventoryVM.SellFirst( 2*TraitsVM.Level );
                    break;
                case "buy":
                    // A negative count lowers the gold stack by the price.
                    InventoryVM.Add( "Gold", -TraitsVM.EquipPrice() );
                    WinEquipment();
                    break;
            }
        }

        /// <summary>
        /// The queue first; then selling what a trip to market began, a trip to market when the
        /// inventory is full, a purchase when gold allows, and else a kill.
        /// </summary>
        private void Next( string lastType )
        {
            // The queue takes priority. A "sell" task is followed by another as long as non-gold
            // items remain, so a market trip empties the whole inventory one stack at a time.
            var unsold = InventoryVM.Items.FirstOrDefault( v => v.Name != "Gold" );
            if( m_Person.Q.Count > 0 )
            {
                string entry = m_Person.Q.Dequeue();
                Task( AppService.Split( entry, 2 ), AppService.Split( entry, 0 ),
                      int.Parse( AppService.Split( entry, 1 ) )*1000 );
            }
            else if( ( lastType == "market" || lastType == "sell" ) && unsold != null )
                Task( "Selling " + unsold.Count + " " + unsold.Name, "sell", 1000 );
            else if( EncumBar.Value >= EncumBar.MaxValue )
                Task( "Heading to market to sell loot", "market", 4000 );
            else if( InventoryVM.Gold >= TraitsVM.EquipPrice() )
                Task( "Negotiating purchase of better equipment", "buy", 5000 );
            else
            {
                // Once quests exist, a quarter of kills target the current quest's monster.
                int monster = m_Person.Quests.Count > 0 && AppService.Odds( 1, 4 )
                                  ? m_Person.FQuest.MonsterId
                                  : Near( K.Monsters, TraitsVM.Level );
                // Longer tasks for stronger monsters: a level 1 Goblin takes 6000 ms and so gives
                // 6 seconds of experience, quest and plot progress.
                Task( "Executing a " + AppService.Split( K.Monsters[ monster ], 0 ), "kill|" + monster,
                      ( 4 + 2*LevelOf( K.Monsters[ monster ] ) )*1000 );
            }
        }

        private void Kill( string monster, int seconds )
        {
            // Field 2 of the monster entry is its drop, added as one item.
            InventoryVM.Add( AppService.Split( monster, 2 ), 1 );
            TraitsVM.ExpBar.Value += seconds;
            if( TraitsVM.ExpBar.Value >= TraitsVM.ExpBar.MaxValue )
                LevelUp();
            QuestBar.Value += seconds;
            // The first kill with no quests yet creates the first quest.
            if( m_Person.Quests.Count == 0 || QuestBar.Value >= QuestBar.MaxValue )
                NextQuest();
            Plot( seconds );
        }

        private void LevelUp()
        {
            TraitsVM.Level += 1;
            TraitsVM.ExpBar.Value = 0;
            // A CON of 12 adds 4 + 1 + 0..3, so 5 to 8 hit points.
            StatsVM.HPMax += StatsVM.CON/3 + 1 + AppService.Random.Next( 4 );
            StatsVM.MPMax += StatsVM.INT/3 + 1 + AppService.Random.Next( 4 );
            StatsVM.WinStat();
            StatsVM.WinStat();
            WinSpell();
        }

        /// <summary>
        /// Finishes and rewards the current quest, if there is one, and gives a new one.
        /// </summary>
        private void NextQuest()
        {
            if( Quests.Count > 0 )
            {
                // The quest being finished is taken to be the last one in the list.
                Quests.Last().IsFinished = true;
                switch( AppService.Random.Next( 3 ) )
                {
                    case 0:
                        WinSpell();
                        break;
                    case 1:
                        WinEquipment();
                        break;
                    default:
                        StatsVM.WinStat();
                        break;
                }
            }
            int monster = Near( K.Monsters, TraitsVM.Level );
            var quest = new Quest {Caption = "Exterminate the " + AppService.Split( K.Monsters[ monster ], 0 ), MonsterId = monster};
            m_Person.Quests.Add( quest );
            Quests.Add( new QuestViewModel( quest ) );
            m_Person.FQuest = quest;
            QuestBar.Value = 0;
            // Each quest needs 50 to 149 seconds of kills.
            QuestBar.MaxValue = 50 + AppService.Random.Next( 100 );
        }

        /// <summary>
        /// Moves the plot on; a full bar completes the act, starts the next, longer one and gives a
        /// piece of equipment.
        /// </summary>
        private void Plot( int seconds )
        {
            PlotBar.Value += seconds;
            if( PlotBar.Value < PlotBar.MaxValue )
                return;
            // Last() needs at least one plot already present.
            Plots.Last().IsFinished = true;
            // The count is read before the new plot is added. With two plots, the new one is "Act
            // II" and its bar is 7200 seconds.
            int act = Plots.Count;
            var plot = new Plot {Name = "Act " + Roman( act ), IsFinished = false};
            m_Person.Plots.Add( plot );
            Plots.Add( new PlotViewModel( plot ) );
            PlotBar.Value = 0;
            PlotBar.MaxValue = 60*60*act;
            WinEquipment();
        }

        /// <summary>
        /// A random spell: a new one at level 1, or a known one a level up.
        /// </summary>
        private void WinSpell()
        {
            // Spells are replaced rather than changed in place, so that the bound list shows the
            // new level.
            string name = K.Spells[ AppService.Random.Next( K.Spells.Length ) ];
            var known = Spells.FirstOrDefault( v => v.Name == name );
            if( known == null )
                Spells.Add( new Spell {Name = name, Level = 1} );
            else
                Spells[ Spells.IndexOf( known ) ] = new Spell {Name = name, Level = known.Level + 1};
        }

        /// <summary>
        /// A new piece, near the hero's level, for one slot at random.
        /// </summary>
        private void WinEquipment()
        {
            // The armour material is drawn even when the slot chosen is a weapon or shield.
            string armor = AppService.Split( K.Armors[ Near( K.Armors, TraitsVM.Level ) ], 0 ) + " ";
            // There are eleven slots, each with a one-in-eleven chance: the weapon, the shield,
            // and nine armour pieces.
            switch( AppService.Random.Next( 11 ) )
            {
                case 0:
                    EquipmentsVM.Weapon = AppService.Split( K.Weapons[ Near( K.Weapons, TraitsVM.Level ) ], 0 );
                    break;
                case 1:
                    EquipmentsVM.Shield = AppService.Split( K.Shields[ Near( K.Shields, TraitsVM.Level ) ], 0 );
                    break;
                case 2:
                    EquipmentsVM.Helm = armor + "Helm";
                    break;
                case 3:
                    EquipmentsVM.Hauberk = armor + "Hauberk";
                    break;
                case 4:
                    EquipmentsVM.Brassairts = armor + "Brassairts";
                    break;
                case 5:
                    EquipmentsVM.Vambraces = armor + "Vambraces";
                    break;
                case 6:
                    EquipmentsVM.Gauntlets = armor + "Gauntlets";
                    break;
                case 7:
                    EquipmentsVM.Gambeson = armor + "Gambeson";
                    break;
                case 8:
                    EquipmentsVM.Cuisses = armor + "Cuisses";
                    break;
                case 9:
                    EquipmentsVM.Greaves = armor + "Greaves";
                    break;
                default:
                    EquipmentsVM.Sollerets = armor + "Sollerets";
                    break;
            }
        }

        /// <summary>
        /// The index of an entry whose level is near the given one: the nearest of five random draws.
        /// </summary>
        private static int Near( string[] table, int level )
        {
            // Only tables whose entries carry a level in field 1 can be used here. A tie keeps the
            // earlier draw.
            int best = AppService.Random.Next( table.Length );
            for( int i = 0; i < 4; i++ )
            {
                int j = AppService.Random.Next( table.Length );
                // At level 5 with Weapons, a draw of Mace (5) beats Dagger (1) and is kept against
                // any later draw.
                if( Math.Abs( LevelOf( table[ j ] ) - level ) < Math.Abs( LevelOf( table[ best ] ) - level ) )
                    best = j;
            }
            return best;
        }

        private static int LevelOf( string entry )
        {
            // This throws for an entry without a numeric field 1.
            return int.Parse( AppService.Split( entry, 1 ) );
        }

        private static string Roman( int n )
        {
            string s = "";
            foreach( var r in new[] { "C|100", "XC|90", "L|50", "XL|40", "X|10", "IX|9", "V|5", "IV|4", "I|1" } )
            {
                // Each numeral is appended greedily while it fits, so 14 gives "X" then "IV",
                // making "XIV". Zero gives "".
                for( int v = LevelOf( r ); n >= v; n -= v )
                    s += AppService.Split( r, 0 );
            }
            return s;
        }
    }
}
