/*
 * Presents a Person's name, class, race and level for binding, plus an experience bar wrapper over
 * Person.TraitsExpBar. Class and race are stored as indices; KlassStr and RaceStr turn them into
 * text by taking the first AppService.Split field of the matching K table entry, so the Klass and
 * Race setters also raise those string names.
 */
using System.Collections.Generic;
using System.Linq;
using PQAgent;
using ProgressQuestMetro.Model;

namespace ProgressQuestMetro.VM
{
    public class TraitsViewModel : ViewModelBase
    {
        private readonly Person m_Person;

        public TraitsViewModel( Person person )
        {
            m_Person = person;
            // Created once around the Person's own bar, so changes through ExpBar land in
            // TraitsExpBar.
            ExpBar = new ProgressViewModel( m_Person.TraitsExpBar );
        }

        public ProgressViewModel ExpBar { get; private set; }

        public int Klass
        {
            get { return m_Person.Class; }
            set
            {
                m_Person.Class = value;
                NotifyPropertyChanged( "Klass" );
                NotifyPropertyChanged( "KlassStr" );
            }
        }

        public int Level
        {
            get { return m_Person.Level; }
            set
            {
                m_Person.Level = value;
                // Resets the bar's limit for the new level, 1200 per level, so level 3 gives 3600;
                // Level is read after it is stored, so the new value is used.
                ExpBar.MaxValue = LevelUpTime( Level );
                NotifyPropertyChanged( "Level" );
            }
        }

        public int Race
        {
            get { return m_Person.Race; }
            set
            {
                m_Person.Race = value;
                NotifyPropertyChanged( "Race" );
                NotifyPropertyChanged( "RaceStr" );
            }
        }

        public string KlassStr
        {
            // ElementAt throws ArgumentOutOfRangeException when the stored index is beyond the
            // table.
            get { return AppService.Split( Klasses.ElementAt( Klass ), 0 ); }
        }

        public string RaceStr
        {
            get { return AppService.Split( Races.ElementAt( Race ), 0 ); }
        }

        public string Name
        {
            get { return m_Person.Name; }
            set
            {
                m_Person.Name = value;
                NotifyPropertyChanged( "Name" );
            }
        }

        public IEnumerable< string > Races
        {
            get { return K.Races.Select( v => AppService.Split( v, 0 ) ); }
        }

        public IEnumerable< string > Klasses
        {
            get { return K.Klasses.Select( v => AppService.Split( v, 0 ) ); }
        }

        public static int LevelUpTime( int level )
        {
            // Level 1 gives 1200 and level 2 gives 2400.
            return 20*level*60;
        }

        public int EquipPrice()
        {
            // Grows with the square of the level: level 1 gives 35 and level 2 gives 60.
            return 5*Level*Level + 10*Level + 20;
        }
    }
}
