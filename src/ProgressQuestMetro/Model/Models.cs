/*
 * Defines Person, the serializable character record, with its Bar progress values and a nested
 * linked-list queue. The constructor fills a new character with six rolled stats, class and race
 * as indices into the K tables, level 1, a generated name, every equipment slot set to "None",
 * empty collections, and an inventory holding only Gold with count 0. StatsViewModel and
 * TraitsViewModel write through to its properties, and DataStore saves and loads it whole.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using PQAgent;
using ProgressQuestMetro.VM;

namespace ProgressQuestMetro.Model
{
    [DataContract]
    public class Person
    {
        private string m_Name;

        /// <summary>
        /// Serialized through its head node chain.
        /// </summary>
        [DataMember] public MyQueue<string> Q { get; set; }

        /// <summary>
        /// DataContractSerializer does not call this constructor when reading a Person, so loaded
        /// objects get only their stored members and no Inventory handler.
        /// </summary>
        public Person()
        {
            EncumBar = new Bar();
            TraitsExpBar = new Bar();
            PlotBar = new Bar();
            QuestBar = new Bar();
            TaskBar = new Bar();

            // A fresh Guid for each new character; DataStore matches on this Id to replace or
            // delete stored entries.
            Id = Guid.NewGuid();
            Q = new MyQueue<string>();

            FCurrentTask = new CurrentTask();
            FQuest = new Quest();
            Quests = new ObservableCollection<Quest>();
            Spells = new ObservableCollection<Spell>();
            var inv = new ObservableCollection<Item>();
            inv.Add( new Item {Name = "Gold", Count = 0} );

            Inventory = inv;
            Str = StatsViewModel.Roll();
            Wis = StatsViewModel.Roll();
            Con = StatsViewModel.Roll();
            Dex = StatsViewModel.Roll();
            Int = StatsViewModel.Roll();
            Cha = StatsViewModel.Roll();
            // Kept as an index; TraitsViewModel.KlassStr reads it back with ElementAt on the
            // K.Klasses text.
            Class = AppService.Random.Next( K.Klasses.Length );
            Race = AppService.Random.Next( K.Races.Length );
            Level = 1;
            Name = AppService.GenerateName();

            Gambeson = "None";
            Vambraces = "None";
            Sollerets = "None";
            Brassairts = "None";
            Gauntlets = "None";
            Cuisses = "None";
            Shield = "None";
            Hauberk = "None";
            Greaves = "None";
            Helm = "None";
            Weapon = "None";

            Plots = new ObservableCollection<Plot>();

            // Hooked to the inventory instance assigned above; assigning a new Inventory later
            // leaves the handler on the old collection.
            Inventory.CollectionChanged += Inventory_CollectionChanged;
        }

        private void Inventory_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            // Only rebuilds the text from the bar's current numbers and changes neither, so with
            // Value 3 and MaxValue 10 the hint reads "Inventory used: 3 / 10"; the bar must be
            // updated before the collection changes for the hint to match.
            EncumBar.Hint = "Inventory used: " + EncumBar.Value + " / " + EncumBar.MaxValue;
        }

        [DataMember] public ObservableCollection<Spell> Spells { get; set; }

        [DataMember] public ObservableCollection<Quest> Quests { get; set; }

        [DataMember] public ObservableCollection<Plot> Plots { get; set; }

        [DataMember] public ObservableCollection<Item> Inventory { get; set; }

        [DataMember] public string Gambeson { get; set; }

        [DataMember] public int Wis { get; set; }

        [DataMember] public int Level { get; set; }

        [DataMember] public int Class { get; set; }

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        [DataMember] public Guid Id { get; set; }

        [DataMember] public Bar TraitsExpBar { get; set; }

        [DataMember] public int Race { get; set; }

        [DataMember] public Bar PlotBar { get; set; }

        [DataMember] public Bar QuestBar { get; set; }

        [DataMember] public Bar TaskBar { get; set; }

        [DataMember] public int MpMax { get; set; }

        [DataMember] public int HpMax { get; set; }

        [DataMember] public int Str { get; set; }

        [DataMember] public int Con { get; set; }

        [DataMember] public int Dex { get; set; }

        [DataMember] public int Int { get; set; }

        [DataMember] public int Cha { get; set; }

        [DataMember] public string Vambraces { get; set; }

        [DataMember] public string Sollerets { get; set; }

        [DataMember] public string Brassairts { get; set; }

        [DataMember] public string Gauntlets { get; set; }

        [DataMember] public string Cuisses { get; set; }

        [DataMember] public string Shield { get; set; }

        [DataMember] public string Hauberk { get; set; }

        [DataMember] public string Greaves { get; set; }

        [DataMember] public string Helm { get; set; }

        [DataMember] public string Weapon { get; set; }

        [DataMember] public Bar EncumBar { get; set; }

        [DataMember] public CurrentTask FCurrentTask { get; set; }

        [DataMember] public Quest FQuest { get; set; }

        [DataMember] public string KillSimpleText { get; set; }

        [DataMember] public DateTime? LastUpdateTime { get; set; }

        /// <summary>
        /// Singly linked chain of nodes serialized through its head node. Enqueue adds at the tail,
        /// so Dequeue and Peek return the oldest value.
        /// </summary>
        [DataContract]
        public class MyQueue<T>
        {
            /// <summary>
            /// Head of the chain and the oldest value; null means the queue is empty.
            /// </summary>
            [DataMember]
            public Node< T > Current { get; set; }


            [DataContract]
            public class Node< T1 >
            {
                [DataMember]
                public T1 Value { get; set; }

                [DataMember]
                public Node< T1 > Next { get; set; }
            }

            /// <summary>
            /// No count is stored, so each read walks the whole chain; three linked nodes give 3.
            /// </summary>
            public int Count
            {
                get
                {
                    int c = 0;
                    Node< T > cr = Current;
                    while( cr != null )
                    {
                        cr = cr.Next;
                        c++;
                    }
                    return c;
                }
            }


            /// <summary>
            /// No tail reference is kept, so each Enqueue walks from the head to the last node.
            /// </summary>
            public void Enqueue( T value )
            {
                var node = new Node< T > {Value = value};
                if( Current == null )
                {
                    Current = node;
                    return;
                }
                Node< T > tail = Current;
                while( tail.Next != null )
                    tail = tail.Next;
                tail.Next = node;
            }

            /// <summary>
            /// On an empty queue Current is null and this throws NullReferenceException.
            /// </summary>
            public T Peek()
            {
                return Current.Value;
            }

            /// <summary>
            /// Moves the head forward one node; the removed node is no longer reachable from the
            /// queue. Throws NullReferenceException when empty.
            /// </summary>
            public T Dequeue()
            {
                T value = Current.Value;
                Current = Current.Next;
                return value;
            }
        }
    }

    /// <summary>
    /// Current value, upper bound and hint text for one progress bar; TraitsViewModel wraps
    /// TraitsExpBar in a ProgressViewModel.
    /// </summary>
    [DataContract]
    public class Bar
    {
        [DataMember] public double Value { get; set; }

        [DataMember] public double MaxValue { get; set; }

        [DataMember] public string Hint { get; set; }
    }
}
