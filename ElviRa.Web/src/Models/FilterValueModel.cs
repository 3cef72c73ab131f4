/*
 * Pairs a filter's current value of any type with a visibility flag that starts as true.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models
{
    public class FilterValueModel<T>
    {
        public T CurrentValue;
        public bool IsVisible = true;
    }
}
