/*
 * Builds the subscription dialog and its filter controls for an event definition, and saves posted
 * subscriptions. New and Edit load a Subscription, Edit also loading its Terms. Both pass it to
 * SubscriptionView, which fills ViewData with term view models for scope, owners, owner, status
 * and team. The dropdown and lookup actions each rebuild one SubscriptionTermViewModel from the
 * event definition and attach choices. These are statuses filtered by project and team, open
 * scopes as a tree, open teams, or the currently selected member. All data access goes through the
 * fluent IMappingBuilder query.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Meta;
using System.Collections.Specialized;
using ElviRa.Retrieval;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
	public class SubscriptionsController : IceNineController
	{
		private readonly ElviRa.Meta.IMetaModel _meta;
		private readonly IMappingBuilder _query;
		private readonly ILocalizer _localizer;

		public SubscriptionsController(ElviRa.Meta.IMetaModel meta, IMappingBuilder mappingBuilder, ILocalizer localizer)
		{
			_query = mappingBuilder;
			_meta = meta;
			_localizer = localizer;
		}

		public ActionResult Save()
		{
			// The request body is parsed as JSON and its "SaveSubscription" entry is handed to the
			// processor; returning null makes MVC send an empty result.
			var data = Utility.Json.Default.Parse(Request.InputStream) as IDictionary;
			SaveSubscriptionProcessor.SaveSubscription(data["SaveSubscription"] as IDictionary);
			return null;
		}

		public ActionResult New(
			string eventDefinitionToken,
			string contextOidToken)
		{
			// The context oid token, not the event definition token, is what GetNewSubscription
			// receives.
			return SubscriptionView(
				contextOidToken,
				eventDefinitionToken,
				GetNewSubscription(contextOidToken));
		}

		private Subscription GetNewSubscription(string eventDefinitionOidToken)
		{
			return _query.For<Subscription>()
				.New(eventDefinitionOidToken);
		}

		public ActionResult Edit(
			string eventDefinitionToken,
			string contextOidToken)
		{
			return SubscriptionView(
				contextOidToken,
				eventDefinitionToken,
				GetExistingSubscription(contextOidToken));
		}

		private Subscription GetExistingSubscription(string subscriptionOidToken)
		{
			// The Each callback runs for each retrieved subscription and fills its Terms with a
			// second query on terms whose Subscription matches its oid token.
			return _query.For<Subscription>()
				.Each(subscription =>
					subscription.Terms = (
						_query.For<Subscription.Term>()
							.Where("Subscription", subscription.OidToken))
							.Retrieve())
				.Retrieve(subscriptionOidToken);
		}

		private ActionResult SubscriptionView(
			string contextOidToken,
			string eventDefinitionToken,
			Subscription subscription)
		{
			// The "StatusChanged" partial is used for every event definition, titled with the
			// definition's display name.
			var eventDefinition = _meta.GetEventDefinition(eventDefinitionToken);
			var view = PartialView("StatusChanged");
			view.ViewData["Title"] = eventDefinition.DisplayName;
			view.ViewData["Oid"] = contextOidToken;
			view.ViewData["Subscription"] = subscription;
			// Each term is keyed by an attribute name on the event definition; the scope term uses
			// "Scope.ParentMeAndUp", which the project dropdown also uses.
			view.ViewData["ScopeTerm"] = new SubscriptionTermViewModel(eventDefinition, "Scope.ParentMeAndUp");
			view.ViewData["OwnersTerm"] = new SubscriptionTermViewModel(eventDefinition, "Owners");
			view.ViewData["OwnerTerm"] = new SubscriptionTermViewModel(eventDefinition, "Owner");
			view.ViewData["StatusTerm"] = new SubscriptionTermViewModel(eventDefinition, "Status");
			view.ViewData["TeamTerm"] = new SubscriptionTermViewModel(eventDefinition, "Team");
			return view;
		}

		public ActionResult StatusDropdown(
			string eventDefinitionToken, string selectedValue, string projectOid, string teamOid)
		{
			var eventDefinition = _meta.GetEventDefinition(eventDefinitionToken);
			var term = new SubscriptionTermViewModel(eventDefinition, "Status");
			// Selected is true only where a status oid token equals selectedValue, so an empty or
			// unknown value preselects nothing.
			term.Values = (
				from listValue in GetStatusValues(projectOid, teamOid, term.RelatedAssetTypeToken)
				select new SelectListItem
				{
					Value = listValue.OidToken,
					Text = listValue.Name,
					Selected = listValue.OidToken == selectedValue
				});
			var view = PartialView("FilterDropdown");
			view.ViewData["Term"] = term;
			return view;
		}


		private IList<ListValue> GetStatusValues(string projectOid, string teamOid, string assetTypeToken)
		{
			// TaskStatus and TestStatus lists are not scoped, so for them the team is never
			// checked and the Team filter is Oid.Null.
			var scoped = (assetTypeToken != "TaskStatus" && assetTypeToken != "TestStatus");
			var wantScopeSchemeStatuses = false;
			// A team of "-" counts as no team here, matching the "-" oid used for the "Any" entry
			// in GetSelectedMember.
			if (scoped && ! teamOid.IsNullOrWhiteSpace() && teamOid != "-")
			{
				var team = _query.For<Team>()
					.WhereNotClosed()
					.Retrieve(teamOid);
				// Only a team whose HasProcess is true has its own statuses requested.
				wantScopeSchemeStatuses = team.HasProcess;
			}

			// Project filtering is requested only with a project and an empty team. For example,
			// projectOid "P" and teamOid "-" skip the project filters, since "-" is not blank, and
			// fall back to Team = Oid.Null.
			IList<ListValue> statuses = _query.For<ListValue>(assetTypeToken)
				.WhereNotClosed()
				.If(projectOid.IsNotNull() && teamOid.IsNullOrWhiteSpace())
					.WithFilterContext("$Ambit", projectOid)
				.If(projectOid.IsNotNull() && teamOid.IsNullOrWhiteSpace())
					.Where("SelectedInSchemes.Scopes.ParentAndMe", projectOid)
				.If(wantScopeSchemeStatuses)
					.Where("Team", teamOid)
				.If(!wantScopeSchemeStatuses)
					.Where("Team", Oid.Null)
				.OrderBy("Order")
				.Retrieve();

			return statuses;
		}

		public ActionResult ProjectDropdown(
			string eventDefinitionToken, string selectedValue)
		{
			var eventDefinition = _meta.GetEventDefinition(eventDefinitionToken);
			// The range variable named team holds Scope items from GetProjects, shown by their
			// IndentedName.
			var term = new SubscriptionTermViewModel(eventDefinition, "Scope.ParentMeAndUp");
			term.Values = (
				from team in GetProjects()
				select new SelectListItem
				{
					Value = team.OidToken,
					Text = team.IndentedName,
					Selected = team.OidToken == selectedValue
				});
			var view = PartialView("FilterDropdown");
			view.ViewData["Term"] = term;
			return view;
		}

		private IList<Scope> GetProjects()
		{
			IList<Scope> projects = _query.For<Scope>()
				.WhereNotClosed()
				.TreeBy("Parent", false, (item, parent, depth) => item.Indent = depth)
				.OrderBy("Name")
				.Retrieve();
			return projects;
		}

		public ActionResult OwnerLookup(string eventDefinitionToken, string attributeName, string selectedValue)
		{
			var eventDefinition = _meta.GetEventDefinition(eventDefinitionToken);
			var term = new SubscriptionTermViewModel(eventDefinition, attributeName);
			// Gadget.UniqueID supplies the element ids for the lookup container, its updater and
			// its input.
			var divid = Gadget.UniqueID();
			var updaterid = Gadget.UniqueID();
			var uiInputId = Gadget.UniqueID();
			ViewData["lookupOptions"] = new Dictionary<string, object>
			{
				{ "updaterid", updaterid },
				{ "divid", divid },
				{ "uiInputId", uiInputId },
				{ "lookupType", "single" },
				{ "validvaluesfilter", "AssetState!='Closed'" },
				{ "currentvalues", GetSelectedMember(selectedValue) },
				{ "AttributeDefinition", term.AttributeToken },
				{ "assetType", term.RelatedAssetTypeToken },
			};
			return PartialView("FilterLookup");
		}

		private IEnumerable<ListDictionary> GetSelectedMember(string selectedValue)
		{
			// An empty or null selection shows a single "Any" entry with the oid "-".
			if (string.IsNullOrEmpty(selectedValue))
			{
				return new[] {
					new ListDictionary
					{
						{ "_oid", "-" },
						{ "name", _localizer.Resolve("Any") }
					}
				};
			}

			// The selected value is matched against member ID among open members, and the first
			// match is taken.
			var member = (
				from memberItem in _query.For<MemberItem>().WhereNotClosed().Where("ID", selectedValue).Retrieve() 
				select memberItem).FirstOrDefault();

			if(member != null)
			{
				return new[] {
					new ListDictionary {
						{ "_oid", member.OidToken },
						{ "name", member.Name }
					}
				};
			}
			// If no open member matches, an empty array is returned and the lookup shows no
			// current value.
			return new ListDictionary[0];
		}

		public ActionResult TeamDropdown(string eventDefinitionToken, string selectedValue)
		{
			var eventDefinition = _meta.GetEventDefinition(eventDefinitionToken);
			var term = new SubscriptionTermViewModel(eventDefinition, "Team");
			term.Values = (
				from team in GetTeams()
				select new SelectListItem
					{
						Value = team.OidToken,
						Text = team.Name,
						Selected = team.OidToken == selectedValue
					});
			var view = PartialView("FilterDropdown");
			view.ViewData["Term"] = term;
			return view;
		}

		private IList<Team> GetTeams()
		{
			// Offers only open teams, sorted by name.
			IList<Team> teams = _query.For<Team>()
				.WhereNotClosed()
				.OrderBy("Name")
				.Retrieve();
			return teams;
		}

	}
}
