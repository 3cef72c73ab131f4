/*
 * Provides grid columns that show a member's role on a scope; one subclass also lets the role be
 * edited. Every cell first calls GetOids, which stores that row's member and scope in instance
 * fields. The role lookups, value tokens and updates then read those fields, so they must run
 * after GetOids for the same row. A Member row takes its scope from the cell context; any other
 * row is treated as the scope and takes the member from the current asset context.
 * ChangeRoleColumn renders a dropdown, an owner checkbox and a hidden default-role holder, and
 * Evaluate turns their posted values into a SetRole call.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Profile;

namespace ElviRa.Web {
    public abstract class RoleColumn : CustomColumnTerm 
    {
        /// <summary>
        /// Both fields are overwritten for each row by GetOids and stay Oid.Null until then.
        /// </summary>
        protected Oid MemberOid = Oid.Null;
        protected Oid ScopeOid = Oid.Null;

        public RoleColumn(ElviRa.Profile.IProfile config)
            : base(config, "AssetTypeKey") {
            Title = Config["Title"].Value;
        }

        public override Justification Justification {
            get { return Justification.Center; }
        }

        protected void GetOids(CellArguments args) {
            if (args.Asset.AssetType == Meta.GetAssetType("Member")) {
                MemberOid = args.Asset.Oid;
                ScopeOid = ScopeOidFromContext(args.Context);
            }
            else {
                MemberOid = Global.ContextManager.AssetContext;
                ScopeOid = args.Asset.Oid;
            }
        }

        protected Oid ScopeOidFromContext(IEnumerable<Oid> context) {
            var ScopeAssetType = Meta.GetAssetType("Scope");
            // Picks the first context Oid whose asset type Is the Scope type, falling back to
            // Oid.Null when none matches.
            return context.FirstOrDefault(oid => oid.AssetType.Is(ScopeAssetType)) ?? Oid.Null;
        }

        /// <summary>
        /// Asks the service for the effective role and loads that role asset with its name, short
        /// name and ID attributes. Returns null when either Oid is null or no role id comes back.
        /// owner is false only in the first case, because it is copied from the service result
        /// before the role id is checked.
        /// </summary>
        protected Asset GetEffectiveRole(out bool owner) {
            owner = false;
            if (ScopeOid.IsNull) return null;
            if (MemberOid.IsNull) return null;

            Role rr = Global.Services.GetEffectiveRole(MemberOid, ScopeOid);
            Oid v = rr.RoleID;
            owner = rr.Owner;

            if (v == null) return null;
            if (v.IsNull) return null;

            AttributeSelection atsel = new AttributeSelection();
            // The Contains checks stop one attribute from being added twice when the type uses it
            // for more than one of these roles.
            if (v.AssetType.NameAttribute != null && !atsel.Contains(v.AssetType.NameAttribute))
                atsel.Add(v.AssetType.NameAttribute);
            if (v.AssetType.ShortNameAttribute != null && !atsel.Contains(v.AssetType.ShortNameAttribute))
                atsel.Add(v.AssetType.ShortNameAttribute);
            if (v.AssetType.IDAttribute != null && !atsel.Contains(v.AssetType.IDAttribute))
                atsel.Add(v.AssetType.IDAttribute);

            return RetrieveSingleAsset(v, atsel);
        }

        /// <summary>
        /// Same steps as GetEffectiveRole, but calls the service's GetRole instead of
        /// GetEffectiveRole.
        /// </summary>
        protected Asset GetRole(out bool isOwner) {
            isOwner = false;
            if (ScopeOid.IsNull) return null;
            if (MemberOid.IsNull) return null;

            Role rr = Global.Services.GetRole(MemberOid, ScopeOid);
            Oid v = rr.RoleID;
            isOwner = rr.Owner;

            if (v == null) return null;
            if (v.IsNull) return null;

            AttributeSelection atsel = new AttributeSelection();
            if (v.AssetType.NameAttribute != null && !atsel.Contains(v.AssetType.NameAttribute))
                atsel.Add(v.AssetType.NameAttribute);
            if (v.AssetType.ShortNameAttribute != null && !atsel.Contains(v.AssetType.ShortNameAttribute))
                atsel.Add(v.AssetType.ShortNameAttribute);
            if (v.AssetType.IDAttribute != null && !atsel.Contains(v.AssetType.IDAttribute))
                atsel.Add(v.AssetType.IDAttribute);

            return RetrieveSingleAsset(v, atsel);
        }

        /// <summary>
        /// Reads the member's DefaultRole attribute; ChangeRoleColumn falls back to it when no
        /// effective role exists.
        /// </summary>
        protected Oid GetDefaultRole() {
            if (MemberOid == null) return null;

            AttributeSelection atsel = new AttributeSelection();
            var DefaultRoleAttribute = Global.Services.Meta.GetAttributeDefinition("Member.DefaultRole");
            atsel.Add(DefaultRoleAttribute);

            Asset member = RetrieveSingleAsset(MemberOid, atsel);
            return (Oid)member.GetAttribute(DefaultRoleAttribute).Value;
        }

        public override bool IsExportable {
            get { return true; }
        }

        public override System.Type GetExportValueType(CellArguments args) {
            return typeof(string);
        }

        /// <summary>
        /// Subclasses decide through GetDisplayRole whether GetRole or GetEffectiveRole supplies
        /// the role; having no role gives an empty string, which export also uses.
        /// </summary>
        public override string GetStringValue(CellArguments args) {
            GetOids(args);

            bool owner;
            Asset role = GetDisplayRole(out owner);
            if (role == null)
                return string.Empty;

            return Web.Helpers.AssetDisplayNameHelper.GetValue(role);
        }

        public override object GetExportValue(CellArguments args) {
            return GetStringValue(args);
        }

        protected abstract Asset GetDisplayRole(out bool owner);
    }

    /// <summary>
    /// Editable role column: users with the ManageSecurity right see a role dropdown and an owner
    /// checkbox, and Evaluate saves the posted changes.
    /// </summary>
    public class ChangeRoleColumn : RoleColumn {
        public ChangeRoleColumn(ElviRa.Profile.IProfile config) : base(config) {}
        public override bool IsEditable {
            get { return true; }
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            GetOids(args);

            bool owner;
            Asset role = GetRole(out owner);

            var span = new V1Span("flex items-center spaced-group-4") {ID = Gadget.UniqueID()};
            span.Attributes.Add("scopeoid", ScopeOid.Token);
            span.Attributes.Add("memberoid", MemberOid.Token);

            // Without both a member and a scope there is no role to show or edit, so the cell is
            // left empty.
            if (ScopeOid.IsNull || MemberOid.IsNull) {
                span.AddControl(new V1Container());
                return span;
            }

            //When the current user cannot edit the role, or we're just building for exports, just show the role name if available, and/or the owner
            if (Global.Services.LoggedIn == MemberOid 
             || !Global.Services.GetEffectiveRights(ScopeOid).Has("ManageSecurity")
             || args.ControlMode == ControlMode.View) {
                var checkSvg = new V1Svg(new IconModel("checked-dark"));

                span.AddControl(
                    role != null ? AssetDisplayNameHelper.GetValue(role) : new V1Container(),
                    new V1Container(),
                    owner ? checkSvg : null);
                return span;
            }

            //When the current user can edit the role, do all the complex stuff!
            OnRenderedEditableCell(args);

            DropDownList ddl = BuildDropDown(args, role);

            // Evaluate reads this checkbox's posted value under the %<column name>%Owner key, just
            // as it reads the dropdown under %<column name>%List.
            V1CheckBox check = new V1CheckBox(args.ScriptSite) { ID = GetControlID(args.Asset, "owner"), Checked = owner, Class = "checkbox middle" };
            check.Attributes.Add("_v1_updater", "%" + Config.Name + "%Owner");
            check.Attributes.Add("checkboxgroup", "roleowner_checkbox");

            //The default role hidden input will have the currently effective role, or, if none, the default role 
            Asset defaultRole = GetEffectiveRole(out owner);
            // If the member has no effective role, the member's DefaultRole is used. owner is
            // reassigned here, so the owner flag registered below is the effective one, while the
            // checkbox above shows the one from GetRole.
            Oid defaultRoleOid = (defaultRole == null) ? GetDefaultRole() : defaultRole.Oid;

            var hint = new V1Div { ID = GetControlID(args.Asset, "defaultRole") };
            hint.Attributes.Add("_v1_updater", "%" + Config.Name + "%Default");
            // The value has the same "role,other" form as the dropdown items, so Evaluate can fall
            // back to it.
            hint.Attributes.Add("value", GetValueToken(defaultRoleOid, args.Asset));

            span.AddControl(ddl, check, hint);

            //When the checkbox is clicked, make UpdateSelfAndOther pick up the role selection including default 
            check.ClickHandler = ScriptSite.FormatScript("V1.Widgets.UpdateSelfAndOther(#,#)", check.ID, hint.ID);

            //When the selection is changed...
            Widget.HookEvent(ddl, "change", ScriptSite.FormatScript("V1.Widgets.UpdateSelfAndOther(#,#)", ddl.ID, check.ID));

            //Register this data with javascript
            ListDictionary stuff = new ListDictionary();
            stuff["id"] = span.ID;
            stuff["gadgetID"] = args.Gadget.ID;
            stuff["dropdown"] = ddl.ID;
            stuff["checkbox"] = check.ID;
            stuff["scopeoid"] = ScopeOid.Token;
            stuff["memberoid"] = MemberOid.Token;

            //and account for possible empty _v1_updater value
            if (role != null) {
                // roleoid holds the effective or default role, not the role selected in the
                // dropdown.
                stuff["roleoid"] = defaultRoleOid.Token;
                stuff["onownerlist"] = owner;
            } else {
                stuff["roleoid"] = Oid.Null.Token;
                stuff["onownerlist"] = false;
            }
            args.ScriptSite.RegisterScript("V1Next.Gadgets.ChangeRole.Register(#)", stuff);

            return span;
        }

        /// <summary>
        /// The first item has an empty label and a value carrying the Null role, so it stands for
        /// no role. All Role assets follow, ordered by the type's default order attribute, or by
        /// name if it has none.
        /// </summary>
        private DropDownList BuildDropDown(CellArguments args, Asset v) {
            DropDownList ddl = new DropDownList();
            ddl.ID = GetControlID(args.Asset, "list");
            ddl.Attributes.Add("class", "middle");
            ddl.CssClass = "select";
            ddl.Attributes.Add("_v1_updater", "%" + Config.Name + "%List");

            IAssetType type = Meta.GetAssetType("Role");
            Query2 query = new Query2(type);
            query.Selection.Add(type.NameAttribute);
            query.OrderBy = query.OrderBy.MajorSort(type.DefaultOrderByAttribute != null ? type.DefaultOrderByAttribute : type.NameAttribute, Order.Ascending);
            
            QueryResult qr = Global.ServicesFrontEnd.Retrieve(query);
            
            ddl.Items.Add(new ListItem("", GetValueToken(Oid.Null, args.Asset)));
            foreach (Asset r in qr.Assets) {
                ddl.Items.Add(new ListItem(AssetDisplayNameHelper.GetValue(r), GetValueToken(r.Oid, args.Asset)));
            }

            // Selects the current role only if its value is in the list; otherwise the empty item
            // is selected.
            if (v != null && (ddl.Items.FindByValue(GetValueToken(v.Oid, args.Asset)) != null))
                ddl.SelectedValue = GetValueToken(v.Oid, args.Asset);
            else {
                ddl.SelectedValue = GetValueToken(Oid.Null, args.Asset);
            }

            return ddl;
        }

        /// <summary>
        /// Example: a row Oid token Scope:1005 in a column named Roles with suffix list gives
        /// Scope-1005-Roles-list.
        /// </summary>
        private string GetControlID(Asset a, string uniqueToken) {
            string assetPart = a.Oid.Token.Replace(":", "-");
            return assetPart + "-" + Config.Name + "-" + uniqueToken;
        }

        /// <summary>
        /// Builds "roleToken,otherToken", where the other part is the scope on Member rows and the
        /// member on other rows; Evaluate splits this back apart at the comma.
        /// </summary>
        private string GetValueToken(Oid o, Asset a) {
            string other = a.AssetType == Meta.GetAssetType("Member") ? ScopeOid.Token : MemberOid.Token;
            return o.Token + "," + other;
        }

        /// <summary>
        /// Reads the posted dropdown value, or the hidden default-role value when no dropdown value
        /// was posted, together with the owner checkbox, then saves the role through SetRole.
        /// </summary>
        public override bool Evaluate(Asset a, NameValueCollection Fake, NameValueCollection Real, ArrayList used) {
            string fakeVal = Fake["%" + Config.Name + "%List"];

            string[] roleAssetMember;
            if (fakeVal != null)
                roleAssetMember = fakeVal.Split(',');
            else {
                string fakeDefaultVal = Fake["%" + Config.Name + "%Default"];
                roleAssetMember = fakeDefaultVal.Split(',');
            }

            string role = roleAssetMember[0];
            // Boolean.Parse throws if the owner value is missing or is not True or False.
            bool owner = System.Boolean.Parse(Fake["%" + Config.Name + "%Owner"]);
            Oid asset, member;
            // On a Member row the token's second part is the scope, and on other rows it is the
            // member, matching GetValueToken.
            if (a.AssetType == Meta.GetAssetType("Member")) {
                string memberStr = roleAssetMember[1];
                member = a.Oid;
                asset = Oid.FromToken(memberStr, Meta);
            }
            else {
                string assetStr = roleAssetMember[1];
                asset = a.Oid;
                member = Oid.FromToken(assetStr, Meta);
            }

            Oid roleOid = Oid.Null;
            if (role != string.Empty)
                roleOid = Oid.FromToken(role, Meta);

            Global.Services.SetRole(member, asset, new Role(roleOid, owner));
            return true;
        }

        protected override Asset GetDisplayRole(out bool owner) {
            return GetRole(out owner);
        }
    }

    /// <summary>
    /// Read-only column showing the member's effective role name and an owner check icon.
    /// </summary>
    public class EffectiveRoleColumn : RoleColumn {
        public EffectiveRoleColumn(Profile.IProfile config) : base(config) {}

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            GetOids(args);

            bool owner;
            Asset role = GetEffectiveRole(out owner);

            var span = new V1Span("flex items-center spaced-group-4");
            if (role != null) {
                var nameSpan = new V1Span();
                nameSpan.AddControl(AssetDisplayNameHelper.GetValue(role));
                span.AddControl(nameSpan);
            }
            // owner can be true even when no role asset was loaded, so the icon can appear on its
            // own.
            if (owner) {
                var checkSvg = new V1Svg(new IconModel("checked-dark"));
                span.AddControl(checkSvg);
            }
            return span;
        }

        protected override Asset GetDisplayRole(out bool owner) {
            return GetEffectiveRole(out owner);
        }
    }
}
