/*
 * Groups the upstream and downstream dependency-assignment actions under one submenu. Whether it
 * shows depends on the license check of DependencyColumnName.
 */
using System;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;

namespace ElviRa.Web.Models.ActionMenus
{
    public class AssignDependenciesSubmenu : SubmenuBase
    {        
        /// <summary>
        /// Both child actions use this constant, so all three run the same license check and appear
        /// or disappear together.
        /// </summary>
        public const string DependencyColumnName = "%DependencyColumn";

        public AssignDependenciesSubmenu() : base(ActionItemTypes) {}

        public override string Tag {
          get { return "Link'Assign Dependencies"; }
        }

        public override bool Visible {
            get { return DependencyColumnName.IsLicensed(LicenseDimension.Named); }
        }

        public override bool Enabled {
            get { return true; }
        }

        private static readonly Type[] ActionItemTypes = new[] { typeof(AssignUpstreamDependencyMultiAction), typeof(AssignDownstreamDependencyMultiAction) };
        
    }
}
