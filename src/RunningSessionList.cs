using System.Collections.Generic;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class RunningSessionList : List<RunningSessionInfo>
    {


        /// <summary>
        /// This procedure is used to get the running session info.
        /// </summary>
        /// <returns>The list of RunningSessionInfo</returns>
        public static RunningSessionList GetRunningSessionList()
        {
            // This instance is discarded. Fetch returns a new list from the factory.
            RunningSessionList retRunningSessionList = new RunningSessionList();
            return retRunningSessionList.Fetch();
        }

        /// <summary>
        /// Always returns a list, empty when no sessions are running.
        /// </summary>
        private RunningSessionList Fetch()
        {
            RunningSessionListFactory factory = new RunningSessionListFactory();
            return factory.Fetch();
        }
    }
}
