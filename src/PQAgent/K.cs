namespace PQAgent
{
    /// <summary>
    /// The game's tables. An entry's fields are split at '|': field 0 is the name, field 1, where
    /// there is one, the level.
    /// </summary>
    public static class K
    {
        public static readonly string[] Races = { "Human", "Dwarf", "Elf", "Gnome", "Orc", "Halfling" };

        public static readonly string[] Klasses = { "Warrior", "Mage", "Rogue", "Cleric", "Ranger", "Bard" };

        /// <summary>
        /// "name|level|drop"
        /// </summary>
        public static readonly string[] Monsters =
            {
                "Giant Rat|1|rat tail", "Goblin|1|goblin ear", "Kobold|2|kobold tooth", "Bandit|3|bandit mask",
                "Wolf|4|wolf pelt", "Skeleton|5|old bone", "Orc|6|orc tusk", "Ghoul|8|ghoul nail",
                "Troll|10|troll hide", "Ogre|12|ogre club", "Wyvern|15|wyvern scale", "Giant|18|giant toe",
                "Dragon|22|dragon claw"
            };

        public static readonly string[] Spells =
            { "Fireball", "Frost Bolt", "Heal", "Lightning", "Haste", "Invisibility", "Stone Skin", "Sleep" };

        public static readonly string[] Weapons =
            {
                "Dagger|1", "Club|2", "Short Sword|3", "Mace|5", "Spear|7", "Long Sword|9", "Battle Axe|12",
                "War Hammer|15", "Halberd|19"
            };

        public static readonly string[] Shields =
            { "Buckler|1", "Wooden Shield|3", "Round Shield|6", "Kite Shield|10", "Tower Shield|15" };

        /// <summary>
        /// Materials of the nine armour slots: "Chain" makes "Chain Helm", "Chain Greaves", ...
        /// </summary>
        public static readonly string[] Armors =
            { "Leather|1", "Studded|3", "Ring|5", "Chain|8", "Scale|11", "Splint|14", "Plate|18" };
    }
}
