using System;

namespace PQAgent
{
    /// <summary>
    /// Shared helpers of the app and the agent: one random source, odds, '|' fields and names.
    /// </summary>
    public static class AppService
    {
        public static readonly Random Random = new Random();

        private static readonly string[][] NameParts =
            {
                new[] { "b", "br", "d", "dr", "g", "gr", "k", "l", "m", "n", "r", "s", "st", "t", "th", "v", "z" },
                new[] { "a", "e", "i", "o", "u", "ai", "ea", "ia", "oo", "ou" },
                new[] { "d", "l", "ll", "m", "n", "nd", "r", "rn", "s", "th", "x" }
            };

        /// <summary>
        /// True with probability chance/outOf, e.g. Odds( 1, 2 ) half the time.
        /// </summary>
        public static bool Odds( int chance, int outOf )
        {
            return Random.Next( outOf ) < chance;
        }

        /// <summary>
        /// The field-th part of s split at '|': Split( "Goblin|1|ear", 1 ) is "1".
        /// </summary>
        public static string Split( string s, int field )
        {
            return s.Split( '|' )[ field ];
        }

        /// <summary>
        /// Two to three syllables of consonant, vowel and ending, capitalized, e.g. "Thalbor".
        /// </summary>
        public static string GenerateName()
        {
            string name = "";
            int syllables = 2 + Random.Next( 2 );
            for( int i = 0; i < syllables; i++ )
            {
                name += NameParts[ 0 ][ Random.Next( NameParts[ 0 ].Length ) ] +
                        NameParts[ 1 ][ Random.Next( NameParts[ 1 ].Length ) ];
                if( i == syllables - 1 || Odds( 1, 2 ) )
                    name += NameParts[ 2 ][ Random.Next( NameParts[ 2 ].Length ) ];
            }
            return char.ToUpper( name[ 0 ] ) + name.Substring( 1 );
        }
    }
}
