using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using ProgressQuestMetro.Model;

namespace ProgressQuestMetro.VM
{
    /// <summary>
    /// Serialized stack of one kind of item held in Person.Inventory; Gold is a stack too.
    /// </summary>
    [DataContract]
    public class Item
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Count { get; set; }
    }

    /// <summary>
    /// Changes Person.Inventory so that the page sees them, and keeps the encumbrance bar current:
    /// its capacity is 10 + STR, its value the count of items that are not gold.
    /// </summary>
    public class InventoryViewModel : ViewModelBase
    {
        private readonly Person m_Person;
        private readonly ProgressViewModel m_EncumBar;

        public InventoryViewModel( Person person, ProgressViewModel encumBar )
        {
            m_Person = person;
            m_EncumBar = encumBar;
        }

        public ObservableCollection< Item > Items
        {
            get { return m_Person.Inventory; }
        }

        public int Gold
        {
            get { return Items.Where( v => v.Name == "Gold" ).Sum( v => v.Count ); }
        }

        /// <summary>
        /// Adds count to the stack of that name, or appends a new stack. A changed stack is
        /// replaced in the list, so that the page sees the new count.
        /// </summary>
        public void Add( string name, int count )
        {
            // The bar is set before the list changes, so that Person's handler shows the new value.
            Encumber( name, count );
            var stack = Items.FirstOrDefault( v => v.Name == name );
            if( stack == null )
                Items.Add( new Item {Name = name, Count = count} );
            else
                Items[ Items.IndexOf( stack ) ] = new Item {Name = name, Count = stack.Count + count};
            NotifyPropertyChanged( "Gold" );
        }

        /// <summary>
        /// Removes the first stack that is not gold and adds its count times price to Gold.
        /// </summary>
        public void SellFirst( int price )
        {
            var stack = Items.First( v => v.Name != "Gold" );
            Encumber( stack.Name, -stack.Count );
            Items.Remove( stack );
            Add( "Gold", stack.Count*price );
        }

        private void Encumber( string name, int count )
        {
            m_EncumBar.MaxValue = 10 + m_Person.Str;
            if( name != "Gold" )
                m_EncumBar.Value += count;
        }
    }
}
