/*
 * Builds view models for an item given by oid token: summary, relations, conversations, links,
 * hover, quick action and tab bar. It also builds field models for an Oid in an ambit, and the
 * logged-in speaker.
 */
using System.Collections.Generic;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Visibility;
using ElviRa.Retrieval;

namespace ElviRa.Web.DomainServices {
	public interface IModelBuilder {
        IEnumerable<IField> GetFieldViewModels( Oid oid, Ambit ambit );
		SummaryViewModel Summary(string oidToken);
        SummaryViewModel SummaryWithCustomFields( string oidToken );
		/// <summary>
		/// Relations and Hover return untyped objects, unlike the other builders.
		/// </summary>
		object Relations(string oidToken);
		/// <summary>
		/// Conversations come back paged, not as a plain list.
		/// </summary>
		PagedResult<ConversationViewModel> Conversations(string oidToken);
		IList<Link> Links(string oidToken);
		object Hover(string oidToken);
        QuickAction QuickAction( string oidToken );
        TabBarViewModel TabBar(string oidToken, string selected);
	    ConversationSpeakerViewModel CurrentlyLoggedInSpeaker();
	}
}
