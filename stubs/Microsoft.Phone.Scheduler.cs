// Stand-in for the phone scheduler's agent types (Microsoft.Phone.Scheduler, Windows Phone 8 SDK), which
// can't be had here: only the members that PQAgent.ScheduledAgent and stubs/AgentHost call.
namespace Microsoft.Phone.Scheduler
{
    public abstract class ScheduledTask
    {
        protected ScheduledTask( string name )
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class PeriodicTask : ScheduledTask
    {
        public PeriodicTask( string name ) : base( name )
        {
        }
    }

    public abstract class ScheduledTaskAgent
    {
        private bool m_Completed;

        protected abstract void OnInvoke( ScheduledTask task );

        protected void NotifyComplete()
        {
            m_Completed = true;
        }

        /// <summary>
        /// The scheduler's part: runs OnInvoke for the task and tells whether the agent called
        /// NotifyComplete.
        /// </summary>
        public bool Invoke( ScheduledTask task )
        {
            m_Completed = false;
            OnInvoke( task );
            return m_Completed;
        }
    }
}
