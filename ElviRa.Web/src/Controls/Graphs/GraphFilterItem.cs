/*
 * Builds one filter control for a graph widget from its profile configuration and writes the
 * chosen value into target query filters or filter contexts. The "Type" entry picks one of five
 * modes. Context applies a value taken from bubble context or a source. Query and AssetType each
 * build a drop-down list, and Checkbox and ProfileCheck each build a check box. RebuildTable
 * clears the children and reruns the chosen mode on both child creation and pre-render, so the
 * selection is recomputed on each pass. Each mode sets _value and HasChanged and may set flags
 * that AutoApply and Visible read. Create turns configuration failures into an exception widget.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;
using System.Collections.Specialized;

namespace ElviRa.Web.Controls.Graphs
{
    public class GraphFilterItem : Widget, IGraphFilterItem
    {
        /// <summary>
        /// Starts true. It is set false only when the Query mode's asset type is not visible, and
        /// then Visible returns false even when the widget has an error.
        /// </summary>
        private bool bForceVisible = true;
        private string _value;
        /// <summary>
        /// Set when a mode picks the value itself: a default, a fallback, the only visible asset
        /// type, a hidden list, or any indirect context target. Once set it is never cleared, so
        /// AutoApply stays true for this instance.
        /// </summary>
        private bool bForceAutoApply;
        /// <summary>
        /// Caches the raw AutoPostBack config string on the first read. It stays null while the
        /// entry is absent, and AutoPostBack then returns false.
        /// </summary>
        private string _autopostbackvalue;

        /// <summary>
        /// The "Type" config value must be one of these names. A missing value makes Enum.Parse
        /// throw ArgumentNullException, and an unknown name throws ArgumentException.
        /// </summary>
        enum FilterType { Context, Query, Checkbox, ProfileCheck, AssetType };

        private FilterType Type
        {
            get
            {
                // Parsed again on every access; the result is not cached.
                string type = Config["Type"].Value;
                return (FilterType) Enum.Parse(typeof(FilterType), type);
            }
        }

        private bool AutoPostBack
        {
            get
            {
                if(_autopostbackvalue == null)
                {
                    _autopostbackvalue = Config["AutoPostBack"].Value;
                }
                if(_autopostbackvalue == null)
                {
                    return false;
                }
                // Boolean.Parse accepts "true" or "false" in any case. Any other text throws
                // FormatException.
                return Boolean.Parse(_autopostbackvalue);
            }
        }

        #region Child Creation

        private void RebuildTable()
        {
            // Clearing first keeps the pre-render rebuild from duplicating the controls already
            // added during child creation.
            Controls.Clear();

            switch(Type)
            {
                case FilterType.Context:
                    ShowAndApplyContextFilter();
                    break;
                case FilterType.Query:
                    ShowQueryFilter();
                    break;
                case FilterType.Checkbox:
                    ShowCheckboxFilter();
                    break;
                case FilterType.ProfileCheck:
                    ShowProfileCheckboxFilter();
                    break;
                case FilterType.AssetType:
                    ShowAssetTypeFilter();
                    break;
            }
        }

        /// <summary>
        /// Same lookup as DefaultValue but uncached. Returns null when the entry is absent,
        /// otherwise the text after Helper.Convert.
        /// </summary>
        private string GetDefaultValue()
        {
            string strDefaultValue = Config["DefaultValue"].Value;
            if(strDefaultValue != null)
            {
                return Helper.Convert(strDefaultValue);
            }
            return null;
        }

        private void ShowQueryFilter()
        {
            Query2Builder builder = new Query2Builder(Config["Query"], Meta, BubbleList);
            IQuery2 q = builder.Query();
            BubbleQuery2(q);
            q = builder.Query();
            // Adds a name-based ascending sort only when the query has no order of its own.
            ApplyDefaultOrder(q);

            V1DropDownList ddl = new V1DropDownList();
            // _v1_updater ties the client-side control to this filter's Key.
            ddl.Attributes.Add("_v1_updater", Key);
            ddl.Attributes.Add("_v1_ignore_focus", "1");

            // ShowAll and ShowNone both default to true when their entries are absent.
            bool bShowAll = true;
            string strShowAll = Config["ShowAll"].Value;
            if(strShowAll != null)
            {
                bShowAll = Boolean.Parse(strShowAll);
            }
            bool bShowNone = true;
            string strShowNone = Config["ShowNone"].Value;
            if(strShowNone != null)
            {
                bShowNone = Boolean.Parse(strShowNone);
            }

            // With an invisible asset type, no list is built. The value becomes "-", the All
            // item's value, and is auto-applied while the filter is hidden. This is why the code
            // requires ShowAll here and throws otherwise.
            if (!Global.Visibility.IsVisible(q.AssetType))
            {
                if (!bShowAll)
                {
                    throw new Exception("Cannot unlicense a dropdown that does not contain an all option");
                }
                _value = "-";
                bForceAutoApply = true;
                bForceVisible = false;
                return;
            }

            if(bShowAll)
            {
                ddl.AddItem(new ListItem(Global.Loc.Resolve("RowName'All"), "-"));
            }
            if(bShowNone)
            {
                string strNoneText = Config["NoneText"].Value;
                if(strNoneText != null)
                {
                    // The None item always carries Oid.Null.Token as its value. NoneText only
                    // replaces the localization key used for its label.
                    ddl.AddItem(new ListItem(Global.Loc.Resolve(strNoneText), Oid.Null.Token));
                } else
                {
                    ddl.AddItem(new ListItem(Global.Loc.Resolve("RowName'None"), Oid.Null.Token));
                }
                
            }

            QueryResult result = Global.ServicesFrontEnd.Retrieve(q, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);
            AssetList list = result.Assets;
            FillFilterItems(ddl, list, 0);
            // A unique ID lets the change script below find the element with getElementById.
            ddl.ID = ElviRa.Web.BasePage.GetGloballyUniqueName();
            Controls.Add(new VallaDorControlAdapter(ddl));

            if(AutoPostBack)
            {
                HookEvent(ddl, "change", "var ddl = document.getElementById('" + ddl.ID + "');V1.Widgets.Updater_OnChange(ddl);V1.Widgets.CustomAutoPostBack(ddl);");
            }
            
            // TargetQuery must be configured; only its first comma-separated entry is used in this
            // mode.
            string[] target = Config["TargetQuery"].Value.Split(new char[] { ',' });

            string strTargetQuery = target[0];
            bool bIndirect = false;
            string strSubKey = null;
            // An entry starting with "$" names a filter context. It is split at '|' into the
            // context sub key and the profile key, e.g. "$k|Q" gives sub key "$k" and key "Q".
            if(strTargetQuery.StartsWithOrdinal("$"))
            {
                strTargetQuery.SplitPrefix('|', out strSubKey, out strTargetQuery);
                bIndirect = true;
            }
            IProfile query = Config[strTargetQuery];

            string strValue;

            string strDefaultValue = GetDefaultValue();

            if(bIndirect)
            {
                string strContext = Helper.ResolveIndirect(query, "FilterContext").Value;
                strContext = ApplyBubbleList(BubbleList, Meta, strContext);

                FilterContext context = new FilterContext();
                context.FromToken(strContext);

                // The as-cast yields null when the entry is missing or is not a string, such as
                // the Oid array that the Context mode stores for several values.
                string strOid = context[strSubKey] as string;
                bForceAutoApply = true;
                // Fallback order, used again below: the default value, but only on the first
                // request and not on postback; then "-" if ShowAll; then the None token if
                // ShowNone; else the default, which may be null.
                if(strOid == null)
                {
                    if(strDefaultValue != null && !Page.IsPostBack)
                    {
                        strValue = strDefaultValue;
                    }
                    else if(bShowAll)
                    {
                        strValue = "-";
                    }
                    else if(bShowNone)
                    {
                        strValue = Oid.Null.Token;
                    }
                    else
                    {
                        strValue = strDefaultValue;
                    }
                }
                else
                {
                    // Lookup which item to select
                    ListItem match = ddl.FindByValue(strOid);
                    // A stored oid that is no longer among the list items gets the same fallback
                    // as a missing one.
                    if(match == null)
                    {
                        if (strDefaultValue != null && !Page.IsPostBack)
                        {
                            strValue = strDefaultValue;
                        }
                        else if (bShowAll)
                        {
                            strValue = "-";
                        }
                        else if (bShowNone)
                        {
                            strValue = Oid.Null.Token;
                        }
                        else
                        {
                            strValue = strDefaultValue;
                        }
                    }
                    else
                    {
                        strValue = strOid;
                    }
                }
            }
            else
            {

                // A direct target is read as a filter token. The term for the first attribute in
                // AttributeDefinition decides the selection.
                string strFilter = Helper.ResolveIndirect(query, "FilterToken").Value;
                strFilter = ApplyBubbleList(BubbleList, Meta, strFilter);
                // Lookup which item to select
                QueryFilter filter = new QueryFilter(strFilter, Meta);
                AttributeSelection src = new AttributeSelection(Config["AttributeDefinition"].Value, Global.MetaModel);
                IAttributeDefinition def = src[0];
                QueryFilter.Term term = filter[def];

                // Here auto-apply is forced only when the default value is chosen, not for the "-"
                // or None fallbacks.
                if (term == null)
                {
                    if (strDefaultValue != null && !Page.IsPostBack)
                    {
                        strValue = strDefaultValue;
                        bForceAutoApply = true;
                    }
                    else if (bShowAll)
                    {
                        strValue = "-";
                    }
                    else if (bShowNone)
                    {
                        strValue = Oid.Null.Token;
                    }
                    else
                    {
                        strValue = strDefaultValue;
                    }
                }
                else
                {
                    if (term.Values == null)
                    {
                        // A term with null Values maps to the None item's value.
                        strValue = Oid.Null.Token;
                    }
                    else if (term.Values.Count > 1)
                    {
                        // A single-select list cannot show several values, so a "(Custom)" item
                        // with value "$" is put at the top and selected.
                        ddl.InsertItem(0, new ListItem("(Custom)", "$"));
                        strValue = "$";
                    }
                    else
                    {
                        ListItem match = ddl.FindByValue(term.Values[0].ToString());
                        if (match == null)
                        {
                            if (strDefaultValue != null && !Page.IsPostBack)
                            {
                                strValue = strDefaultValue;
                            }
                            else if (bShowAll)
                            {
                                strValue = "-";
                            }
                            else if (bShowNone)
                            {
                                strValue = Oid.Null.Token;
                            }
                            else
                            {
                                strValue = strDefaultValue;
                            }
                            // A filter value missing from the list falls back and also forces
                            // auto-apply.
                            bForceAutoApply = true;
                        }
                        else
                        {
                            strValue = term.Values[0].ToString();
                        }
                    }
                }
            }
            // HasChanged is a case-insensitive comparison with DefaultValue. The class becomes
            // "select notdefault" when changed and "select " otherwise, because concatenating null
            // adds nothing.
            _haschanged = ! IsDefaultValue(strValue);
			ddl.AddClass("select " + (HasChanged ? "notdefault" : null));
            _value = ddl.SelectedValue = strValue;
        }

        private static void ApplyDefaultOrder(IQuery2 q)
        {
            if(q.OrderBy == OrderBy.Empty)
            {
                IAssetType type = q.AssetType;
                // Sorts by the name attribute, else the short name, else the ID attribute.
                q.OrderBy = new OrderBy(type.NameAttribute ?? type.ShortNameAttribute ?? type.IDAttribute, Order.Ascending);
            }
        }

        /// <summary>
        /// Finds a single value, either from the bubble context or from a Source, and writes it
        /// into every TargetQuery entry. Without a value it returns before touching any target.
        /// </summary>
        private void ShowAndApplyContextFilter()
        {
            string strValue = null;
            string strBubble = Config["Bubble"].Value;
            if(strBubble != null)
            {
                IAssetType context = Services.Meta.GetAssetType(strBubble);

                BubbleList list = new BubbleList();
                PopulateBubbleList(list);

                ArrayList alFiltered = list["ContextAsset"];
                if(alFiltered == null)
                {
                    return;
                }

                foreach(Oid oid in alFiltered)
                {
                    // Takes the first ContextAsset oid whose asset type Is the configured Bubble
                    // type. If none matches, strValue stays null and the method returns below.
                    if(oid.AssetType.Is(context))
                    {
                        strValue = oid.Token;
                        break;
                    }
                }
            }
            else
            {
                string strSource = Config["Source"].Value;
                if(strSource == null)
                {
                    return;
                }
                try
                {
                    // Source is first resolved as a context oid collection joined with commas. On
                    // NotSupportedException, it is instead used as a config key whose value is
                    // taken literally.
                    strValue = Helper.ResolveContextOidCollection(strSource).ToString(",");
                }
                catch (NotSupportedException)
                {
                    strValue = Config[strSource].Value;
                }
            }

            if(strValue == null)
            {
                return;
            }

            bool bInvert = false;
            string strInvert = Config["Invert"].Value;
            if(strInvert != null)
            {
                bInvert = Boolean.Parse(strInvert);
            }

            // The definitions run in parallel with the targets: the target at position n uses
            // definition n. This applies only to direct targets, so the list needs at least as
            // many entries as there are targets.
            StringList defs = new StringList(Config["AttributeDefinition"].Value);

            string[] target = Config["TargetQuery"].Value.Split(new char[] { ',' });
            for(int nIndex = 0; nIndex < target.Length; nIndex++)
            {
                string targetItem = target[nIndex];
                if(targetItem.StartsWithOrdinal("$"))
                {
                    // indirect
                    string[] strGuidSplit = targetItem.Split('|');
                    // An indirect entry must contain '|'; the part before it is the context sub
                    // key and the part after it is the profile key.
                    string strSubKey = strGuidSplit[0];
                    string strRealTargetKey = strGuidSplit[1];

                    IProfile filterProfileHeader = Helper.ResolveIndirect(Config[strRealTargetKey], "FilterContext");

                    FilterContext context = new FilterContext();
                    string strValueCtx = filterProfileHeader.Value;
                    // A profile with no stored context starts from an empty FilterContext.
                    if(strValueCtx != null)
                    {
                        context.FromToken(strValueCtx);
                    }

                    if(bInvert)
                    {
                        // Invert removes the sub key instead of setting it.
                        context.Remove(strSubKey);
                    }
                    else
                    {
                        // Weird use of comma here. Because context filter uses of vs. concept. It is a bit confusing. 
                        // If any context oidtoken has multiple values, then the ', ' is used since context has no double comma support.
                        if(strValue.Contains(','))
                        {
                            ArrayList alUnique = new ArrayList();
                            // Comma-separated values are deduplicated with ArrayList.Contains,
                            // which uses Oid equality, and stored as an Oid array. For example,
                            // tokens a,a,b give two Oids.
                            string[] vals = strValue.Split(',');
                            foreach(string strVal in vals)
                            {
                                Oid tmp = Oid.FromToken(strVal, Meta);
                                if(!alUnique.Contains(tmp))
                                {
                                    alUnique.Add(tmp);
                                }
                            }

                            Oid[] lst = (Oid[]) alUnique.ToArray(typeof (Oid));
                            context[strSubKey] = lst;
                        }
                        else
                        {
                            context[strSubKey] = strValue;
                        }
                    }
                    // Writing the token back is what applies the value to the target.
                    filterProfileHeader.Value = context.Token;
                }
                else
                {
                    IAttributeDefinition def = Services.Meta.GetAttributeDefinition(defs[nIndex]);

                    IProfile filterProfileHeader = Config[targetItem];
                    IProfile filterProfile = Helper.ResolveIndirect(filterProfileHeader, "FilterToken");
                    string strFilter = ApplyBubbleList(BubbleList, Meta, filterProfile.Value);
                    QueryFilter qf = new QueryFilter(strFilter, Meta);
                    // Any existing term for the definition is removed first, so the value replaces
                    // it. With Invert, the term is only cleared.
                    qf.Remove(def);
                    if(!bInvert)
                    {
                        qf.Include(def, strValue);
                    }
                    filterProfile.Value = qf.Token;
                }
            }


            //// Apply the string as a literal
            Controls.Add(new LiteralControl(strValue));
        }

        /// <summary>
        /// Renders one check box whose state mirrors whether the target filter already returns the
        /// configured value.
        /// </summary>
        private void ShowCheckboxFilter()
        {
            V1CheckBox chk = new V1CheckBox(ScriptSite);
            chk.Attributes.Add("_v1_updater", Key);
            chk.Attributes.Add("_v1_ignore_focus", "1");

            chk.ID = ElviRa.Web.BasePage.GetGloballyUniqueName();
            Controls.Add(new VallaDorControlAdapter(chk));
            chk.ClickHandler = AutoPostBack ? 
                "V1.Widgets.Updater_OnChange(this);V1.Widgets.CustomAutoPostBack(this);" : 
                                   "V1.Widgets.Updater_OnChange(this);";

            string strAction = "CheckAction";
            StringList target = new StringList(Config["TargetQuery"].Value);
            StringList values = new StringList(Config["Value"].Value);
            StringList actionvalues = new StringList(Config[strAction].Value);
            StringList defs = new StringList(Config["AttributeDefinition"].Value);
            // Entries whose attribute starts with '$' are skipped. The first other entry decides
            // the state and ends the loop, so later entries are ignored. If no entry qualifies,
            // Checked keeps V1CheckBox's own initial value.
            for(int i = 0; i < target.Count; ++i)
            {
                string strTargetQuery = target[i];
                string strValue = values[i];
                string strActionValue = actionvalues[i];
                string attrib = defs[i];
                if(attrib[0] == '$')
                {
                    // CheckboxFilter is no-longer supporting context filters
                }
                else
                {
                    IAttributeDefinition def = Global.Services.Meta.GetAttributeDefinition(attrib);

                    IProfile filterProfileHeader = Config[strTargetQuery];
                    string strFilter = ApplyBubbleList(BubbleList, Meta, Helper.ResolveIndirect(filterProfileHeader, "FilterToken").Value);
                    QueryFilter filter = new QueryFilter(strFilter, Meta);
                    QueryFilter.Term term = filter[def];

                    bool bPolarity = true;
                    // Polarity defaults to true. Set to false, it swaps the checked and unchecked
                    // meanings.
                    string strPolarity = Config["Polarity"].Value;
                    if(strPolarity != null)
                    {
                        bPolarity = Boolean.Parse(strPolarity);
                    }

                    // An absent term counts as a match. For example, with Polarity false and no
                    // term, the box is unchecked.
                    if(term == null || term.Returns(def.Coerce(strValue)))
                    {
                        chk.Checked = bPolarity;
                        break;
                    }

                    chk.Checked = !bPolarity;
                    break;
                }
            }
            // The value is bool.ToString ("True" or "False"). The comparison ignores case, so a
            // default of "true" matches.
            _value = chk.Checked.ToString();
            if (!IsDefaultValue(_value))
            {
                _haschanged = true;
                chk.AddClass("notdefault");
            }
        }

        private void ShowProfileCheckboxFilter()
        {
            V1CheckBox chk = new V1CheckBox(ScriptSite);
            chk.Attributes.Add("_v1_updater", Key);
            chk.Attributes.Add("_v1_ignore_focus", "1");

            chk.ID = ElviRa.Web.BasePage.GetGloballyUniqueName();
            Controls.Add(new VallaDorControlAdapter(chk));
            chk.ClickHandler = AutoPostBack ?
                "V1.Widgets.Updater_OnChange(this);V1.Widgets.CustomAutoPostBack(this);" :
                                   "V1.Widgets.Updater_OnChange(this);";

            // Only the first child of Targets is used. Its Path names a config entry whose value
            // is compared with its Check and UnCheck values.
            ChildEnumeratingProfile childProfiles = new ChildEnumeratingProfile(Config["Targets"]);
            IProfile childProfile= childProfiles[0];

            string strPath = childProfile["Path"].Value;
            string strCheck = childProfile["Check"].Value;
            string strUncheck = childProfile["UnCheck"].Value;

            string strValue = this.Config[strPath].Value;

            bool bSelected;

            // Check is tested first, so if Check and UnCheck are equal the box is checked. A value
            // matching neither needs DefaultValue, which is then parsed as a bool and
            // auto-applied; without it the method throws.
            if(strValue == strCheck)
            {
                bSelected = true;
            } else
                if(strValue == strUncheck)
                {
                    bSelected = false;
                }
                else
                {
                    if(DefaultValue == null)
                    {
                        throw new Exception("Profile does not match either check or uncheck setting and no default value is specified");
                    }
                    bForceAutoApply = true;
                    bSelected = Boolean.Parse(DefaultValue);
                }

            chk.Checked = bSelected;
            _value = chk.Checked.ToString();
            if (!IsDefaultValue(_value))
            {
                _haschanged = true;
                chk.AddClass("notdefault");
            }
        }

        private void ShowAssetTypeFilter()
        {
            // A plain DropDownList, added directly instead of through VallaDorControlAdapter.
            DropDownList ddl = new DropDownList();
            ddl.Attributes.Add("_v1_ignore_focus", "1");
            ddl.Attributes.Add("_v1_updater", Key);


            bool bShowAll = true;
            string strShowAll = Config["ShowAll"].Value;
            if(strShowAll != null)
            {
                bShowAll = Boolean.Parse(strShowAll);
            }

            if(bShowAll)
            {
                ddl.Items.Add(new ListItem(Global.Loc.Resolve("RowName'All"), "-"));
            }

            bool bShowNone = true;
            string strShowNone = Config["ShowNone"].Value;
            if(strShowNone != null)
            {
                bShowNone = Boolean.Parse(strShowNone);
            }
            if(bShowNone)
            {
                string strNoneText = Config["NoneText"].Value;
                if(strNoneText != null)
                {
                    ddl.Items.Add(new ListItem(Global.Loc.Resolve(strNoneText), Oid.Null.Token));
                } else
                {
                    ddl.Items.Add(new ListItem(Global.Loc.Resolve("RowName'None"), Oid.Null.Token));
                }
                
            }

            // Counts only the visible asset types, not the All and None items.
            int nCount = 0;
            AssetTypeSelection atsSrc = new AssetTypeSelection(Config["AssetTypes"].Value, Global.MetaModel);
            foreach(IAssetType type in atsSrc)
            {
                if (!Global.Visibility.IsVisible(type))
                {
                    continue;
                }
                string displayName = Global.Loc.Resolve(type.DisplayName);
                string tokenName = type.Token;
                ListItem item = new ListItem(displayName, tokenName);
                ++nCount;
                ddl.Items.Add(item);
            }

            if(nCount == 0)
            {
                Visible = false; // no AssetTypes are visible
                return;
            }
            // With one visible type the list is hidden and that type is auto-applied. Because
            // types are added after All and None, the last item is that type: All, None, X gives
            // X's token.
            if(nCount == 1)
            {
                Visible = false;
                _value = ddl.Items[ddl.Items.Count - 1].Value;
                bForceAutoApply = true;
                return;
            }

            ddl.ID = ElviRa.Web.BasePage.GetGloballyUniqueName();
            Controls.Add(ddl);

            if(AutoPostBack)
            {
                HookEvent(ddl, "change", "var ddl = document.getElementById('" + ddl.ClientID + "');V1.Widgets.Updater_OnChange(ddl);V1.Widgets.CustomAutoPostBack(ddl);");
            }
            string[] target = Config["TargetQuery"].Value.Split(new char[] { ',' });

            string strTargetQuery = target[0];
            string strKey = strTargetQuery;

            // If there is a pipe it means it has an indirect key and we need to strip it out of the real key.
            // The real key is everything after the pipe.
            int nPipeIndex = strKey.IndexOf('|');
            if(nPipeIndex >= 0)
            {
                // get everything after the pipe
                strKey = strKey.Substring(nPipeIndex+1);
            }

            IProfile query = Config[strKey];

            string strValue;

            // If there is a pipe it signifies that this is an indirect key
            if(strTargetQuery.IndexOf('|') >= 0)
            {
                // strSubKey is the Key (i.e. $c46e7f34-4e42-4b62-bc54-e50c39647a38) of the FilterContext.
                string strSubKey = strTargetQuery.Substring(0, strTargetQuery.IndexOf('|'));

                // strContext is the oidtoken (i.e. Story:1045) that represents the current selections
                string strContext = Helper.ResolveIndirect(query, "FilterContext").Value;
                strContext = ApplyBubbleList(BubbleList, Meta, strContext);
                // The context object is for accessing the oidtoken(s) with keys
                FilterContext context = new FilterContext();
                if(strContext != null && strContext != string.Empty)
                {
                    context.FromToken(strContext);
                }
                // A non-string entry, such as an Oid array, is treated as no selection.
                object objValue = context[strSubKey];
                string strOid = null;
                if(objValue is String)
                {
                    strOid = objValue as String;
                }
                bForceAutoApply = true;

                if(strOid == null)
                {
                    // Indirect targets fall back to the first item, which is All or None when
                    // shown. DefaultValue is not consulted.
                    strValue = ddl.Items[0].Value;
                }
                else
                {
                    // Lookup which item to select
                    ListItem match = ddl.Items.FindByValue(strOid);
                    if(match == null)
                    {
                        strValue = ddl.Items[0].Value;
                    }
                    else
                    {
                        strValue = strOid;
                    }
                }
            }
            else
            {
                string strFilter = ApplyBubbleList(BubbleList, Meta, Helper.ResolveIndirect(query, "FilterToken").Value);
                // Lookup which item to select
                QueryFilter filter = new QueryFilter(strFilter, Meta);
                AttributeSelection src = new AttributeSelection(Config["AttributeDefinition"].Value, Global.MetaModel);
                IAttributeDefinition def = src[0];
                QueryFilter.Term term = filter[def];

                if(term == null)
                {
                    strValue = GetDefaultSelectedValue(bShowAll, bShowNone, ddl);
                }
                else if(term.Values == null)
                {
                    strValue = bShowNone ? Oid.Null.Token : GetDefaultSelectedValue(bShowAll, bShowNone, ddl);
                }
                else if(term.Values.Count > 1)
                {
                    bool bCustom = false;
                    // Shows "(Custom)" only when some visible configured type is missing from the
                    // term's values. If the values cover every visible type, the default selection
                    // is used instead.
                    foreach(IAssetType type in atsSrc)
                    {
                        if (Global.Visibility.IsVisible(type) && ! term.Values.Contains(type))
                        {
                            bCustom = true;
                            break;
                        }
                    }
                    if(bCustom)
                    {
                        ddl.Items.Insert(0, new ListItem("(Custom)", "$"));
                        strValue = "$";
                    }
                    else
                    {
                        // fall back to the default
                        strValue = GetDefaultSelectedValue(bShowAll, bShowNone, ddl);
                    }
                }
                else
                {
                    // Lookup which item to select
                    ListItem match = ddl.Items.FindByValue(term.Values[0].ToString());
                    if(match == null)
                    {
                        strValue = GetDefaultSelectedValue(bShowAll, bShowNone, ddl);
                        // A stored type that is no longer listed falls back to the default
                        // selection and forces auto-apply.
                        bForceAutoApply = true;
                    }
                    else
                    {
                        strValue = term.Values[0].ToString();
                    }
                }
            }
            _haschanged = !IsDefaultValue(strValue);
            // Same class rule as the Query mode, but set through the class attribute directly.
            ddl.Attributes.Add("class","select " + (HasChanged ? "notdefault" : null));
            ddl.SelectedValue = strValue;
            _value = ddl.SelectedValue;
        }

        /// <summary>
        /// Both call sites run only after at least two visible types were added, so Items[0] always
        /// exists. With ShowAll the value is "-"; with only ShowNone it is the None token; with
        /// neither it is the first asset type's token.
        /// </summary>
        private static string GetDefaultSelectedValue(bool bShowAll, bool bShowNone, DropDownList ddl)
        {
            string strValue;
            if(bShowAll)
            {
                strValue = "-";
            }
            else if(bShowNone)
            {
                strValue = Oid.Null.Token;
            }
            else
            {
                strValue = ddl.Items[0].Value;
            }
            return strValue;
        }

        #endregion

        #region Properties


        private string _defaultvalue;
        /// <summary>
        /// Cached once found. An absent entry leaves the cache null, so the config is read again on
        /// each access.
        /// </summary>
        protected string DefaultValue
        {
            get
            {
                if (_defaultvalue == null)
                {
                    string strDefaultValue = Config["DefaultValue"].Value;
                    if (strDefaultValue != null)
                    {
                        _defaultvalue = Helper.Convert(strDefaultValue);
                    }
                    else
                    {
                        _defaultvalue = null;
                    }
                }
                return _defaultvalue;
            }
        }

        /// <summary>
        /// Returns false when no default is configured, so in that case every value counts as
        /// changed and gets the "notdefault" class.
        /// </summary>
        private bool IsDefaultValue(string value)
        {
            if (DefaultValue == null)
            {
                return false;
            }
            else
            {
                return DefaultValue.EqualsIgnoringCase(value);
            }
        }

        private string _titletag;
        /// <summary>
        /// Uses the Title entry if present. Otherwise, for Query, it uses the display name of the
        /// first AttributeDefinition entry, and for the other types "Label'" plus the type name.
        /// The result is cached after the first read.
        /// </summary>
        public override string TitleTag
        {
            get
            {
                if (_titletag == null)
                {
                    string strTitle = Config["Title"].Value;
                    if (strTitle != null)
                    {
                        _titletag = strTitle;
                    }
                    else if (Type == FilterType.Query)
                    {
                        _titletag = Services.Meta.GetAttributeDefinition(Config["AttributeDefinition"].Value.Split(new char[] { ',' })[0]).DisplayName;
                    }
                    else
                    {
                        _titletag = "Label'" + Type.ToString();
                    }
                }
                return _titletag;
            }
        }

        /// <summary>
        /// Localizes the title tag; a null or empty tag is returned as is.
        /// </summary>
        public override string Title
        {
            get
            {
                string str = TitleTag;
                if(str != null && str.Length > 0)
                {
                    return Global.Loc.Resolve(str);
                } else
                {
                    return str;
                }
            }
        }

        /// <summary>
        /// Checked in order: a forced hide wins even over an error, an error shows the widget,
        /// Context is always hidden, and anything else defers to the base.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if(! bForceVisible) return false;
                if(HasError) return true;
                if(Type == FilterType.Context) return false;

                return base.Visible;
            }
        }

        public bool AutoApply
        {
            get
            {
                // A forced auto-apply overrides the config. An absent AutoApply entry means false.
                if(bForceAutoApply) return true;
                string strAutoApply = Config["AutoApply"].Value;
                if(strAutoApply == null)
                {
                    return false;
                }
                return Boolean.Parse(strAutoApply);
            }
        }

        public string Key
        {
            get
            {
                // Combines a per-type prefix, the config name and a suffix. For example, a Query
                // filter whose config is named "F" gives "#Query|F|list".
                switch(Type)
                {
                    case FilterType.Query:
                        return "#Query|" + Config.Name + "|list";
                    case FilterType.Checkbox:
                        return "#Check|" + Config.Name + "|check";
                    case FilterType.Context:
                        return "#Context|" + Config.Name + "context";
                    case FilterType.ProfileCheck:
                        return "#ProfileCheck|" + Config.Name + "|check";
                    case FilterType.AssetType:
                        return "#AssetType|" + Config.Name + "|list";
                }
                return null;
            }
        }



        public string Value
        {
            get { return _value; }
        }

        private bool _haschanged = false;
        public bool HasChanged 
        { 
            get { return _haschanged; } 
        }

        #endregion

        #region Lifecycle

        protected override void InternalCreateChildControls()
        {
            // The table is rebuilt before the base runs, both here and in pre-render, so filter
            // targets are written before the base logic continues.
            RebuildTable();
            base.InternalCreateChildControls();
        }

        protected override void InternalOnPreRender(EventArgs e)
        {
            RebuildTable();
            base.InternalOnPreRender(e);
        }

        #endregion

        #region Factory

        /// <summary>
        /// Any exception while constructing or configuring the filter returns a
        /// GraphFilterExceptionWidget configured with the same profile, so callers always receive
        /// an IGraphFilterItem.
        /// </summary>
        public static IGraphFilterItem Create(IProfile profile, Widget creator, Asset ctx)
        {
            try
            {
                IGraphFilterItem filter = new GraphFilterItem();
                ConfigureWidget(creator, ctx, filter, profile);
                return filter;
            } catch(Exception ex)
            {
                GraphFilterExceptionWidget widget = new GraphFilterExceptionWidget(ex);
                widget.Configure(profile, null);
                return widget;
            }
        }

        #endregion
    }

}
