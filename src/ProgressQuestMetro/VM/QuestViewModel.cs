/*
 * Quest is the serializable record kept in Person.Quests and Person.FQuest; QuestViewModel wraps
 * one and forwards each property, raising PropertyChanged after writing to the wrapped Quest.
 */
using System.Runtime.Serialization;

namespace ProgressQuestMetro.VM
{
    [DataContract]
    public class Quest
    {
        [DataMember]
        public bool IsFinished { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public int MonsterId { get; set; }
    }

    public class QuestViewModel : ViewModelBase
    {
        /// <summary>
        /// Held by reference, so edits made here show up in any Person holding this Quest and are
        /// stored when that Person is saved.
        /// </summary>
        private readonly Quest m_Quest;

        public QuestViewModel( Quest quest )
        {
            m_Quest = quest;
        }

        public bool IsFinished
        {
            get { return m_Quest.IsFinished; }
            set
            {
                m_Quest.IsFinished = value;
                NotifyPropertyChanged( "IsFinished" );
            }
        }

        public string Caption
        {
            get { return m_Quest.Caption; }
            set
            {
                m_Quest.Caption = value;
                NotifyPropertyChanged( "Caption" );
            }
        }

        public int MonsterId
        {
            get { return m_Quest.MonsterId; }
            set
            {
                m_Quest.MonsterId = value;
                NotifyPropertyChanged( "MonsterId" );
            }
        }
    }
}
