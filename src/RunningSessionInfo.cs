/*
 * Plain data row for one running session; the nullable members carry database NULLs from
 * RunningSessionListFactory, which fills every property.
 */
using System;
using System.Data.SqlClient;

namespace CALLAREL.Common.Modules.Security.Library
{
    public class RunningSessionInfo
    {
        public int? UserId { get; set; }
        public string LoginName { get; set; }
        public string DisplayName { get; set; }
        public bool? IsActive { get; set; }
        public int? SessionNo { get; set; }
        public DateTime? LoggedOn { get; set; }
    }
}
