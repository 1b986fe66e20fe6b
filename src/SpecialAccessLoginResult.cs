/*
 * Holds the integer status returned by a special-access check; only code in the same assembly,
 * such as CALLARELMembershipCommand, can set it.
 */
using System;

namespace CALLAREL.Common.Modules.Security.Library
{
    [Serializable()]
    public class SpecialAccessLoginResult 
    {


        private int salstatusProperty = default(int);

        public int SALStatus
        {
            get
            {
                return this.salstatusProperty;
            }
            internal set
            {
                this.salstatusProperty = value;

            }
        }
    }
}
