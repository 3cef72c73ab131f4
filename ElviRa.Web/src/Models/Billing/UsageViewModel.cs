/*
 * Usage figures shaped for a view, with derived flags for whether a user limit exists and whether
 * it is exceeded.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.Billing
{
    public class UsageViewModel
    {
        private readonly List<string> _errorList = new List<string>();

        public bool IsUsageViolation
        {
            get
            {
                // The comparison is strict. With a limit of 10, 10 active users is not a violation
                // but 11 is. With no limit, it is never a violation.
                return MaxUsers.HasValue && ActiveUsers > MaxUsers;
            }
        }

        public bool IsLimited
        {
            get
            {
                return MaxUsers.HasValue;
            }
        }

        public RenewalInfo[] RenewalInfos { get; set; }
        public int? MaxUsers { get; set; }
        public int ActiveUsers { get; set; }
        public List<string> ErrorList
        {
            get { return _errorList; }
        }
    }
}
