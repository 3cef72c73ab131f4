/*
 * Holds a dictionary of strings for release scheduling, exposed as a public field.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.ReleaseScheduling
{
    public class ReleaseSchedulingViewModel
    {
        public IDictionary<string, string> LocalizationStateAtom;
    }
}
