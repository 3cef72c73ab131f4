/*
 * Date field that shows the stored value one day earlier, so a value stored at day N displays as
 * day N−1. A null date passes through unchanged.
 */
using static ElviRa.DB;
using ElviRa.Utility;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
    public class EndDateField : DateField
    {
        public EndDateField(IScriptSite scriptSite, IUpdaterSite updaterSite, ILocalizer localizer)
            : base(scriptSite, updaterSite, localizer)
        {}

        protected override DateTime GetDateTime(ControlInfo info)
        {
            DateTime date = base.GetDateTime(info);
            if (!date.IsNull)
            {
                return (DateTime)date.ToDateTime().AddDays(-1);
            }
            return date;
        }
    }
}
