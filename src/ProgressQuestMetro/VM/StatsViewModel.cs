/*
 * Exposes a Person's six attributes and its HP and MP maxima for binding, writing straight through
 * to the Person. Each attribute setter also raises Total and TotalColor, since both are computed
 * from the attributes. A private index from 0 to 5 lets WinStat loop over the attributes. Roll
 * produces one attribute value and is also used by the Person constructor. RollEm rerolls all six,
 * and WinStat raises one attribute by one.
 */
using System;
using System.Windows.Media;
using PQAgent;
using ProgressQuestMetro.Model;

namespace ProgressQuestMetro.VM
{
    public class StatsViewModel : ViewModelBase
    {
        private readonly Person m_Person;

        public StatsViewModel( Person person )
        {
            m_Person = person;
        }

        /// <summary>
        /// Order is 0 STR, 1 WIS, 2 CON, 3 DEX, 4 INT, 5 CHA, which WinStat's weighted pick
        /// follows. It goes through the public properties, so index writes also raise
        /// notifications. Other indices throw IndexOutOfRangeException.
        /// </summary>
        private int this[ int idx ]
        {
            get
            {
                switch( idx )
                {
                    case 0:
                        return STR;
                    case 1:
                        return WIS;
                    case 2:
                        return CON;
                    case 3:
                        return DEX;
                    case 4:
                        return INT;
                    case 5:
                        return CHA;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch( idx )
                {
                    case 0:
                        STR = value;
                        break;
                    case 1:
                        WIS = value;
                        break;
                    case 2:
                        CON = value;
                        break;
                    case 3:
                        DEX = value;
                        break;
                    case 4:
                        INT = value;
                        break;
                    case 5:
                        CHA = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        public int Total
        {
            get { return STR + CON + DEX + INT + WIS + CHA; }
        }

        /// <summary>
        /// Bands of the total: 81 or more red, 73 to 80 yellow, 45 or less gray, 46 to 53 light
        /// gray, 54 to 72 white; for example, 60 is white.
        /// </summary>
        public Color TotalColor
        {
            get
            {
                if( Total >= 81 )
                    return Colors.Red;
                if( Total > 72 )
                    return Colors.Yellow;
                if( Total <= 45 )
                    return Colors.Gray;
                if( Total < 54 )
                    return Colors.LightGray;
                
                return Colors.White;
            }
        }

        public int STR
        {
            get { return m_Person.Str; }
            set
            {
                m_Person.Str = value;
                NotifyPropertyChanged( "STR" );
                // Total and TotalColor have no setters, so bound views only refresh them when they
                // are raised here.
                NotifyPropertyChanged( "Total" );
                NotifyPropertyChanged( "TotalColor" );
            }
        }

        public int WIS
        {
            get { return m_Person.Wis; }
            set
            {
                m_Person.Wis = value;
                NotifyPropertyChanged( "WIS" );
                NotifyPropertyChanged( "Total" );
                NotifyPropertyChanged( "TotalColor" );
            }
        }

        public int CON
        {
            get { return m_Person.Con; }
            set
            {
                m_Person.Con = value;
                NotifyPropertyChanged( "CON" );
                NotifyPropertyChanged( "Total" );
                NotifyPropertyChanged( "TotalColor" );
            }
        }

        public int DEX
        {
            get { return m_Person.Dex; }
            set
            {
                m_Person.Dex = value;
                NotifyPropertyChanged( "DEX" );
                NotifyPropertyChanged( "Total" );
                NotifyPropertyChanged( "TotalColor" );
            }
        }

        public int INT
        {
            get { return m_Person.Int; }
            set
            {
                m_Person.Int = value;
                NotifyPropertyChanged( "INT" );
                NotifyPropertyChanged( "Total" );
                NotifyPropertyChanged( "TotalColor" );
            }
        }

        public int CHA
        {
            get { return m_Person.Cha; }
            set
            {
                m_Person.Cha = value;
                NotifyPropertyChanged( "CHA" );
                NotifyPropertyChanged( "Total" );
                NotifyPropertyChanged( "TotalColor" );
            }
        }

        /// <summary>
        /// The HP and MP maxima are not part of Total, so they raise only their own names.
        /// </summary>
        public int MPMax
        {
            get { return m_Person.MpMax; }
            set
            {
                m_Person.MpMax = value;
                NotifyPropertyChanged( "MPMax" );
            }
        }

        public int HPMax
        {
            get { return m_Person.HpMax; }
            set
            {
                m_Person.HpMax = value;
                NotifyPropertyChanged( "HPMax" );
            }
        }

        /// <summary>
        /// The result is 3 plus three draws of Next(6); with each draw from 0 to 5, as
        /// System.Random gives, values span 3 to 18.
        /// </summary>
        public static int Roll()
        {
            return 3 + AppService.Random.Next( 6 ) +
                   AppService.Random.Next( 6 ) + AppService.Random.Next( 6 );
        }

        /// <summary>
        /// Each assignment raises three notifications, eighteen in all.
        /// </summary>
        public void RollEm()
        {
            STR = Roll();
            CON = Roll();
            DEX = Roll();
            INT = Roll();
            WIS = Roll();
            CHA = Roll();
        }

        public void WinStat()
        {
            int statToIncrement;
            // Squares the attribute values so the pick below favors higher attributes.
            Func< int, int > sqr = a => a*a;

            // 1/2 chance to win a stat
            if( AppService.Odds( 1, 2 ) )
            {
                // randomly choose a stat
                statToIncrement = AppService.Random.Next( 6 );
            }
            else
            {
                // get the total ^ 2
                int total = 0;
                // Sum of the squares; six attributes of 10 give 600.
                for( int i = 0; i <= 5; i++ )
                {
                    total += sqr( this[ i ] );
                }

                // choose a stat based on the square of attributes
                total = AppService.Random.Next( total );
                // Subtracts each square until the remainder goes negative, and that index is
                // chosen, so each attribute wins in proportion to its square. With squares 100,
                // 100, ... and a draw of 150, index 0 leaves 50 and index 1 leaves -50, so WIS is
                // chosen. The total must be positive for the loop to stop within indices 0 to 5.
                statToIncrement = -1;
                while( total >= 0 )
                {
                    statToIncrement++;
                    total -= sqr( this[ statToIncrement ] );
                }
            }

            // Reads and writes through the indexer, so the Person is updated and STR-style, Total
            // and TotalColor notifications fire.
            this[ statToIncrement ]++;
        }
    }
}
