/*
 * Serializable record of the task under way, its name, type, length and progress; done once
 * Position reaches Duration.
 */
using System.Runtime.Serialization;

namespace ProgressQuestMetro.Model
{
    [DataContract]
    public class CurrentTask
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public int Duration { get; set; }

        [DataMember]
        public double Position { get; set; }

        public bool IsDone
        {
            // With Duration 0 a new task counts as done at once, since Position starts at 0.
            get { return Position >= Duration; }
        }
    }
}
