using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

using Newtonsoft.Json;

using ElviRa.Profile;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using System.Collections.Specialized;

namespace ElviRa.Web.Controls.Graphs {
	using Services = ElviRa.Services;
	/// <summary>
	/// Applies posted filter changes from a dashboard widget to its saved profile settings. One
	/// instance serves one widget, and keepalive work runs at most once per instance.
	/// </summary>
	public class FilterProcessor : System.Web.UI.IPostBackEventHandler {

        private Widget _widget;
		private bool _alive;

		protected IProfile Config {
			get { 
				return _widget.Config; 
			}
		}

		protected DefaultPage Page {
			get { 
				return (DefaultPage)_widget.Page; 
			}
		}

		protected BubbleList BubbleList {
			get { 
				return _widget.BubbleList; 
			}
		}

		protected static Services Services {
			get { 
				return Global.Services; 
			}
		}

		protected static ElviRa.Meta.IMetaModel Meta {
			get { 
				return Global.MetaModel; 
			}
		}

		public event EventHandler FilterChanged;

		private void OnFilterChanged() {
            FilterChanged?.Invoke(this, EventArgs.Empty);
		}

		public FilterProcessor(Widget w) {
			_widget = w;
		}

		/// <summary>
		/// Resets every child under the widget's Filters node by its Type, so an unknown Type
		/// throws and stops the reset part way.
		/// </summary>
		private void ResetFilters()
		{
			ChildEnumeratingProfile profile = new ChildEnumeratingProfile(Config["Filters"]);
			foreach ( IProfile child in profile )
			{
				ResetFilter(child);
			}	
		}

		public void RaisePostBackEvent(string eventArgument) {
			//method invoked before paint of control, and before LoadControl is called 

			if (eventArgument == null || eventArgument.Length <= 0) {return;}

			//Reset button
			if ((eventArgument).EqualsIgnoringCase("reset")) {
				// The last processed value is cleared as well, so the next post with the same
				// values is applied again after a reset.
				ResetFilters();
				Config["LastFilterProcessed"].Value = null;
				return;
			}

			//requester:
			//1. changed selection in dropdown
			//2. changed filter criteria
			string requester = eventArgument.Substring(0, 4);
            if (requester.EqualsIgnoringCase("post") || requester.EqualsIgnoringCase("auto")) {

                // The filters are given values only due to postback happening.
                // The same postback can happen multiple times, resulting in the same
                // filter values coming in multiple times.
                // Therefore, this logic is here to avoid repeatedly doing the same
                // thing multiple times.
				string lastProc = eventArgument.Remove(0, 5);
				// Identical repeated postbacks are skipped by comparing against the last payload
				// that was stored.
				if (Config["LastFilterProcessed"].Value != lastProc) {
					Config["LastFilterProcessed"].Value = lastProc;

					var fieldsCollection = ParseLastFilter(lastProc);

					foreach (var kvp in fieldsCollection) {
						var fields = kvp.Value;

						foreach (KeyValuePair<string, string> field in fields) {
							string key = field.Key;
							string val = field.Value;

                            ProcessField(key, val, false);
						}
					}
				}
			}

			// The prefix check here is case sensitive, unlike the checks above, so "POST" applies
			// filters but does not run keepalive.
			if (requester == "post" || eventArgument == "keepalive") {
				ExecuteKeepAlive();
			}
		}

        /// <summary>
        /// Expects JSON of the form {"group":{"key":"value"}}. A JSON null gives an empty map,
        /// while malformed JSON throws.
        /// </summary>
        static IDictionary<string, Dictionary<string, string>> ParseLastFilter(string js)
        {
            var result = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(js);
            return result ?? new Dictionary<string, Dictionary<string, string>>();
        }

		public void ClearLastFilter() {
			Config["LastFilterProcessed"].Value = null;
		}

		public void ExecuteKeepAlive() {

			// Later calls in the same instance return here, so the flag and the script are
			// registered only once.
			if (_alive) { //only need to do keepalive processing once
				return;
			}

			_alive = true;

			string storage = Config["ApplyToStorage"].Value;
			IProfile request = Global.RequestStorage[Config.Path];
			request[storage].Value = "true";

			_widget.ScriptSite.RegisterOneTimeScript(
				"FilterPostBackHook",
				"V1.Widgets.RegisterPrePostBack(#,'keepalive')",
				_widget.UniqueID);
		}

		//-------------------------------------------
			
		private void ProcessNewFilter(string key, string val) {
			var resolver = Global.FilterMeta.GetResolver(key);
			resolver.SaveValue(val);
		}

		//-------------------------------------------

		public void ProcessField(string key, string val, bool bAutoApply) {	

			// A key with no '|' is a plain filter name handled by its resolver. Otherwise the key
			// must be "type|path|attr", and fewer than three parts throws.
			if (key.IndexOf('|') < 0) {
				ProcessNewFilter(key, val);
				return;
			}

			string[] idParts   = key.Split('|');
			string type        = idParts[0];
			string filterPath  = idParts[1];
			string uniqueAttr  = idParts[2];

			//Filter Path
			//Old = DefaultBoard/Filters/EpicHier:AV --- relative filters path, postback enum was relative to widget
			//New = Filters/EpicHier:AV               --- direct indexor, makes more sense for cross widget access
			string newFilterPath = filterPath.StartsWithOrdinal("/") ? filterPath : ("Filters/" + filterPath);
			IProfile profile = new TemplateProfileStacker().CreateProfile(Config[newFilterPath]);

			if (type == "#Query") {
				ProcessQuery(profile, val, bAutoApply);
				return;
			}

			if (type == "#Check") {
				ProcessCheck(profile, val, bAutoApply);
				return;
			}

			if (type == "#ProfileCheck") {
				ProcessProfileCheck(profile, val);
				return;
			}
			
			if (type == "#AssetType") {
				ProcessAssetType(profile, val, bAutoApply);
				return;
			}

			throw new Exception("Unknown filter type: " + type);
		}

		//---------------------------------------

		private void ResetFilter(IProfile profile)
		{
			string queryType = profile["Type"].Value;
			if (queryType == "Query")
			{
				ResetQuery( profile ); 
				return;
			}
			else if (queryType == "Checkbox")
			{
				ResetCheck( profile );
				return;
			}
			else if (queryType == "ProfileCheck")
			{
				ResetProfileCheck( profile );
				return;
			}
			else if (queryType == "AssetType")
			{
				ResetAssetType( profile );
				return;
			}
			else if (queryType == "Context")
			{
				// Context filters hold no state of their own to clear.
				return;
			}

			throw new Exception("Unknown filter type: " + queryType);
		}

		private void ProcessQuery(IProfile profile, string val, bool bAutoApply) {

			//Target Query Name 
			string[] targ = profile["TargetQuery"].Value.Split(',');
			string[] atter = profile["AttributeDefinition"].Value.Split(',');

			// TargetQuery and AttributeDefinition are parallel comma lists, so the entry at index
			// i of one matches index i of the other.
			if (targ.Length != atter.Length) {
				throw new Exception("TargetQuery count does not match AttributeDefinition count. (" + targ.Length + " != " + atter.Length + ")\n" + profile.Path);
			}

			int i;
			for (i = 0; i < targ.Length; i++) {
				//Target Attribute Definition Name
				string target    = targ[i];
				
				/* If attribute starts with a '$' or a '#' - we have an external query to apply the context to */
				if (target.StartsWithOrdinal("$") || target.StartsWithOrdinal("#"))
				{
					// An external target has the form "$attr|token" or "#attr|token". The '#' is
					// stripped from the attribute and the token names the node whose FilterContext
					// is edited.
					string[] tq = target.Split('|');
					tq[0] = tq[0].WithoutLeading('#');

					// tq[1] is the QueryToken.  Look up the filtercontext node in that
					IProfile profileQuery = new TemplateProfileStacker().CreateProfile( Config[tq[1]+"/FilterContext"] );
					FilterContext context = new FilterContext();
					string tokenValue = profileQuery.Value;

					tokenValue = Widget.ApplyBubbleList(BubbleList, Meta, tokenValue);

					if (tokenValue != null)
					{
						context.FromToken( tokenValue );
					}

					// A value of "-" clears the attribute. Any other value sets it.
					if ( val == "-" )
						context.Remove(tq[0]);
					else
						context[tq[0]] = val;
					{
						profileQuery.Value = context.Token;
					}
				}
				else /* If the attribute does not start with "$" or '#' - normal behavior */
				{
					//Query/Filter Template
					IProfile profileQuery = new TemplateProfileStacker().CreateProfile(profile[target]);
										
					//Filter Token
					IProfile profileToken = Helper.ResolveIndirect(profileQuery, "FilterToken");

					string profileTokenVal = Widget.ApplyBubbleList(BubbleList, Meta, profileToken.Value);

					//Query Filter
					QueryFilter queryFilter = new QueryFilter(profileTokenVal, Meta);

					//Attribute Definition Name
					IAttributeDefinition definition = Services.Meta.GetAttributeDefinition(atter[i]);

					// The old condition on this attribute is always removed first, so a new value
					// replaces the old one instead of adding to it.
					queryFilter.Remove(definition);

					if (val != "-") {
						string use = profile["UseIncludeFilter"].Value;
						bool include = use != null && bool.Parse(use);

						try {
							Object typedVal = definition.Coerce(val);
						
							// A null Oid on a multivalue attribute means "has none" unless
							// UseIncludeFilter is true.
							if (typedVal is Oid && ((Oid)typedVal).IsNull && definition.IsMultivalue && !include) {
								queryFilter.NotExists(definition); 
							} else {
								queryFilter.Include(definition, typedVal);
							}
						} catch {
						    // A value that cannot be coerced skips this target only. The token is
						    // not saved and no event is raised for it.
						    continue;
						}
					}
                  
					profileToken.Value = queryFilter.Token;

					OnFilterChanged();

					//Note, only SAVE filter values to 'Custom Filter' when manually opted
					//in the UI. Note, avoids unlimiting funky filters ("=='All Children'") from
					//being saved into "(Custom)"
					if (!bAutoApply) {
						SetMyFilterToCustom(profileQuery, queryFilter.Token);
						ResetPaging(profileQuery);
					}
				}
			}
		}
		private void ResetQuery(IProfile profile) {

			//Target Query Name 
			string[] targ = profile["TargetQuery"].Value.Split(',');
			foreach (string target in targ)
			{
				IProfile profileToken = null;

				/* If attribute starts with a '$' or a '#' - we have an external query to apply the context to */
				if (target.StartsWithOrdinal("$") || target.StartsWithOrdinal("#"))
				{
					string[] tq = target.Split('|');
					tq[0] = tq[0].WithoutLeading('#');

					// tq[1] is the QueryToken.  Look up the filtercontext node in that
					profileToken = new TemplateProfileStacker().CreateProfile( Config[tq[1]+"/FilterContext"] );
				}
				else /* If the attribute does not start with "$" or '#' - normal behavior */
				{
					//Query/Filter Template
					IProfile profileQuery = new TemplateProfileStacker().CreateProfile(profile[target]);
										
					//Filter Token
					profileToken = Helper.ResolveIndirect(profileQuery, "FilterToken");
				}

				if (profileToken !=null)
				{
					profileToken.Value = null;
				}
			}	
		}

		//---------------------------------------

		private void ProcessCheck(IProfile profile, string val, bool bAutoApply) {

			// The value must be "true" or "false", otherwise bool.Parse throws.
			bool bCheck = bool.Parse(val);

			//apply check or uncheck action within same context?
			string profileName = null;
			if ( bCheck ) {
				profileName = "CheckAction";
			} else { //un-check
				profileName = "UnCheckAction";
			}

			//multiple targets, multiple details by index
			StringList targ = new StringList(profile["TargetQuery"].Value);
			StringList detail = new StringList(profile["Value"].Value);
			StringList action = new StringList(profile[profileName].Value);
            
			//Attribute Definition Name
			string[] atter = profile["AttributeDefinition"].Value.Split(',');

			if (targ.Count != atter.Length) {
				throw new Exception("TargetQuery count does not match AttributeDefinition count. (" + targ.Count + " != " + atter.Length + ")\n" + profile.Path);
			}
			
			int i;
			for (i = 0; i < targ.Count; i++) {
				string target = targ[i]; //target query name
				string detl   = detail[i]; //detail of action to perform
				string actn   = action[i]; //action to perform
				string enum_  = atter[i]; //filter to enumerate

				IProfile profileQuery = new TemplateProfileStacker().CreateProfile(profile[target]);

				// An attribute starting with '$' is a context variable. It is stored in
				// FilterContext instead of the query filter token.
				if (enum_[0] == '$') { 
					IProfile profilePath = profileQuery["FilterContext"];

					FilterContext context = new FilterContext();
					string profileValue = profilePath.Value;
					if (profileValue != null) {
						context.FromToken(profileValue);
					}

					context[enum_] = actn;
					profilePath.Value = context.Token;
                    
					OnFilterChanged();

					if (!bAutoApply) {
						IProfile contextToken = Helper.ResolveIndirect(profileQuery, "FilterToken");
						string contextTokenVal = Widget.ApplyBubbleList(BubbleList, Meta, contextToken.Value);
						QueryFilter contextFilter = new QueryFilter(contextTokenVal, Meta);
						SetMyFilterToCustom(profileQuery, contextFilter.Token);
						ResetPaging(profileQuery);
					}

					continue;
				}

				//Attribute Definition
				IAttributeDefinition definition = Services.Meta.GetAttributeDefinition(enum_);

				//Filter Token
				IProfile profileToken = Helper.ResolveIndirect(profileQuery, "FilterToken");

				string profileTokenVal = Widget.ApplyBubbleList(BubbleList, Meta, profileToken.Value);
                
				//Query Filter
				QueryFilter queryFilter = new QueryFilter(profileTokenVal, Meta);

				Page.Trace.Write("Target Query: " + target);
				Page.Trace.Write("Applying " + actn + " action to Filter...");
				Page.Trace.Write("Filter Was: " + queryFilter.Token);

				switch (actn.ToUpperInvariant()) {
					case "REMOVE"   : queryFilter.Remove(definition);              break;
					case "SET"      : queryFilter.Set(definition, true, definition.Coerce(detl)); break;
					case "INCLUDE"  : queryFilter.Include(definition, definition.Coerce(detl)); break;
					case "EXCLUDE"  : queryFilter.Exclude(definition, definition.Coerce(detl)); break;
					case "EXISTS"   : queryFilter.Exists(definition);              break;
					case "NOTEXISTS": queryFilter.NotExists(definition);           break;
					// An unknown action leaves this target unchanged and raises no event.
					default: continue;
				}
				
				Page.Trace.Write("Filter Now: " + queryFilter.Token);

				string tokenVal = queryFilter.Token;

				profileToken.Value = tokenVal;
				OnFilterChanged();

				if (!bAutoApply) {
					SetMyFilterToCustom(profileQuery, queryFilter.Token);
					ResetPaging(profileQuery);
				}
				
			}
		}
		private void ResetCheck(IProfile profile) {
			//multiple targets, multiple details by index
			StringList targ = new StringList(profile["TargetQuery"].Value);

			//Attribute Definition Name
			string[] atter = profile["AttributeDefinition"].Value.Split(',');

			for (int i=0; i < targ.Count; i++) {
				string target = targ[i]; //target query name
				string enum_  = atter[i]; //filter to enumerate

				IProfile profileQuery = new TemplateProfileStacker().CreateProfile(profile[target]);

				// An attribute starting with '$' means the saved context is cleared instead of the
				// filter token.
				if (enum_[0] == '$') { 
					IProfile profilePath = profileQuery["FilterContext"];
					profilePath.Value = null;
					continue;
				}

				//Filter Token
				IProfile profileToken = Helper.ResolveIndirect(profileQuery, "FilterToken");
				profileToken.Value = null;                
			}
		}

		//---------------------------------------

		private void ProcessProfileCheck(IProfile profile, string val) {

			bool bCheck = bool.Parse(val);
			
			//check or uncheck action within same context?
			string action = "Check";
			if ( !bCheck ) {
				action = "UnCheck";
			} 

			ChildEnumeratingProfile targetsProfile = new ChildEnumeratingProfile(profile["Targets"]);

			foreach (IProfile child in targetsProfile) {
				string target      = child["Path"].Value;
				string actionFalse = child[action].Value;

				// Each target path is set to that child's Check or UnCheck value, depending on the
				// box state.
				profile[target].Value = actionFalse;
			}

			OnFilterChanged();
		}
		private void ResetProfileCheck(IProfile profile) {
			ChildEnumeratingProfile targetsProfile = new ChildEnumeratingProfile(profile["Targets"]);

			foreach (IProfile child in targetsProfile) {
				string target = child["Path"].Value;
				profile[target].Value = null;
			}

			OnFilterChanged();
		}

		
		private void ProcessAssetType(IProfile profile, string val, bool bAutoApply)
		{
			ProcessQuery(profile,val,bAutoApply);
		}
		private void ResetAssetType(IProfile profile) {
			ResetQuery( profile );
		}
		
		//---------------------------------------

		private void SetMyFilterToCustom(IProfile queryprofile, string token) {
			string customFilter = null;

			string path = queryprofile["QueryRootPath"].Value;
			if (path == null) {
				path = string.Empty;
			} else {
				path = path.WithTrailing('/');
			}

			// The custom filter lives in the NewFilter node next to the query root, or next to the
			// query itself when no QueryRootPath is set.
			path += "../NewFilter";

			//do not auto activate any custom filter
			queryprofile[path + "/SelectedFilterIndex"].Value = null;
			queryprofile[path + "/CustomFilter"].Value = "(Custom)";
			customFilter = token;
			queryprofile[path + "/CustomFilter/Expression"].Value = customFilter;
		}

		private void ResetPaging(IProfile queryprofile) {
			IProfile pagingQueryProfile = queryprofile["PagingToken"];
			string v = pagingQueryProfile.Value;

			//Query not paging enabled
			if (v == string.Empty || v == null) {
				return;
			}

			Paging paging = new Paging(v);
			// Paging restarts at the first row because the filtered result set has changed.
			paging.Start = 0;
			pagingQueryProfile.Value = paging.Token;

			//If page number displayed, update it to same value
			IProfile pagerProfile = queryprofile["../Pager"];

			//Is page number displayed?
			if (pagerProfile.Value == null) {
				return;
			}

			// The pager shows pages counted from one, so row 0 is shown as page "1".
			pagerProfile["Current"].Value = "1";
		}
	}
}
