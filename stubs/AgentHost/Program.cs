// Does the phone scheduler's part: runs PQAgent.ScheduledAgent once, for the PeriodicTask named by the
// hero id given on the command line, and says whether the agent completed.
using System;
using Microsoft.Phone.Scheduler;
using PQAgent;

namespace AgentHost
{
    public static class Program
    {
        public static int Main( string[] args )
        {
            if( args.Length != 1 )
            {
                Console.Error.WriteLine( "usage: dotnet run --project stubs/AgentHost -- <hero id>" );
                return 2;
            }
            bool completed;
            try
            {
                completed = new ScheduledAgent().Invoke( new PeriodicTask( args[ 0 ] ) );
            }
            catch( Exception ex )
            {
                // The scheduler counts an agent that throws as not completed.
                Console.Error.WriteLine( "agent failed: " + ex.Message );
                completed = false;
            }
            Console.WriteLine( completed ? "agent completed" : "agent did not complete" );
            return completed ? 0 : 1;
        }
    }
}
