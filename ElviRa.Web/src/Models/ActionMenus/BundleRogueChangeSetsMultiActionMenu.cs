/*
 * Multi-action menu with a single associate-to-workitem action. A rank submenu is added only when
 * rank options are supplied and RankingVisible is true, with the options injected before the
 * submenu is added.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus {
	public class BundleRogueChangeSetsMultiActionMenu : MultiActionMenu 
	{
		private static readonly Type[] ActionItemTypes = new[]
		                                                 	{
		                                                 		typeof (AssociateToWorkitemMultiAction),
		                                             };

		public BundleRogueChangeSetsMultiActionMenu(RankSubmenu.Options rankOptions = null)
			: base(ActionItemTypes) 
		{
			if (rankOptions != null && rankOptions.RankingVisible) 
			{
				this.Inject(rankOptions);
				this.Add<RankSubmenu>();
			}
		}
	}
}
