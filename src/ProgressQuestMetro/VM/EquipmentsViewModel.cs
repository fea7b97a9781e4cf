/*
 * Wraps the eleven equipment slots of one Person for data binding, and holds no state of its own:
 * each getter reads the slot from the Person, and each setter first writes the Person and then
 * raises a change named after the property, so a bound page re-reads the value just stored. A slot
 * changed on the Person directly, and not through this class, raises no notification here, so the
 * page would keep showing the old value until something else makes it re-read.
 */
using ProgressQuestMetro.Model;

namespace ProgressQuestMetro.VM
{
    /// <summary>
    /// Exposes the eleven equipment slots of a Person for binding, writing through to the Person.
    /// </summary>
    public class EquipmentsViewModel : ViewModelBase
    {
        /// <summary>
        /// The only field. Every property reads and writes this Person, so two view models built
        /// over the same Person share the slots, but each raises notifications only for writes made
        /// through itself.
        /// </summary>
        private readonly Person m_Person;

        public EquipmentsViewModel( Person person )
        {
            m_Person = person;
        }

        public string Weapon
        {
            get { return m_Person.Weapon; }
            set
            {
                m_Person.Weapon = value;
                // The string has to match the property name exactly, or a binding to Weapon is not
                // refreshed. GameTests counts these notifications and expects exactly one for a
                // single purchase or act reward, so a setter that raised two would break those
                // tests.
                NotifyPropertyChanged( "Weapon" );
            }
        }

        public string Shield
        {
            get { return m_Person.Shield; }
            set
            {
                m_Person.Shield = value;
                NotifyPropertyChanged( "Shield" );
            }
        }

        public string Helm
        {
            get { return m_Person.Helm; }
            set
            {
                m_Person.Helm = value;
                NotifyPropertyChanged( "Helm" );
            }
        }

        public string Hauberk
        {
            get { return m_Person.Hauberk; }
            set
            {
                m_Person.Hauberk = value;
                NotifyPropertyChanged( "Hauberk" );
            }
        }

        public string Brassairts
        {
            get { return m_Person.Brassairts; }
            set
            {
                m_Person.Brassairts = value;
                NotifyPropertyChanged( "Brassairts" );
            }
        }

        public string Vambraces
        {
            get { return m_Person.Vambraces; }
            set
            {
                m_Person.Vambraces = value;
                NotifyPropertyChanged( "Vambraces" );
            }
        }

        public string Gauntlets
        {
            get { return m_Person.Gauntlets; }
            set
            {
                m_Person.Gauntlets = value;
                NotifyPropertyChanged( "Gauntlets" );
            }
        }

        public string Gambeson
        {
            get { return m_Person.Gambeson; }
            set
            {
                m_Person.Gambeson = value;
                NotifyPropertyChanged( "Gambeson" );
            }
        }

        public string Cuisses
        {
            get { return m_Person.Cuisses; }
            set
            {
                m_Person.Cuisses = value;
                NotifyPropertyChanged( "Cuisses" );
            }
        }

        public string Greaves
        {
            get { return m_Person.Greaves; }
            set
            {
                m_Person.Greaves = value;
                NotifyPropertyChanged( "Greaves" );
            }
        }

        public string Sollerets
        {
            get { return m_Person.Sollerets; }
            set
            {
                m_Person.Sollerets = value;
                NotifyPropertyChanged( "Sollerets" );
            }
        }
    }
}
