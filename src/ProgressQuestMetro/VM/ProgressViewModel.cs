/*
 * Bindable view of one Bar: each property reads from the Bar, and each setter writes the Bar
 * before raising the change, so the Bar holds the only copy of Value, MaxValue and Hint.
 */
using ProgressQuestMetro.Model;

namespace ProgressQuestMetro.VM
{
    /// <summary>
    /// Bindable wrapper that writes straight through to one Bar.
    /// </summary>
    public class ProgressViewModel : ViewModelBase
    {
        private readonly Bar m_Bar;

        public ProgressViewModel( Bar bar )
        {
            m_Bar = bar;
        }

        public double Value
        {
            get { return m_Bar.Value; }
            set
            {
                // The write comes before the notification. InventoryViewModel sets Value before it
                // changes the list, and relies on this order so that the new value is already
                // stored.
                m_Bar.Value = value;
                NotifyPropertyChanged( "Value" );
            }
        }

        public double MaxValue
        {
            get { return m_Bar.MaxValue; }
            set
            {
                m_Bar.MaxValue = value;
                NotifyPropertyChanged( "MaxValue" );
            }
        }

        public string Hint
        {
            get { return m_Bar.Hint; }
            set
            {
                m_Bar.Hint = value;
                NotifyPropertyChanged( "Hint" );
            }
        }
    }
}
