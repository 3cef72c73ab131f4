/*
 * Holds a list of T values in one settable Data property.
 */
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices
{
    public class JsonResponse<T>
    {
        public List<T> Data
        {
            get;
            set;
        }
    }
}
