using System.Runtime.Serialization;

namespace ProgressQuestMetro.VM
{
    /// <summary>
    /// Serialized spell record held in Person.Spells.
    /// </summary>
    [DataContract]
    public class Spell
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Level { get; set; }
    }
}
