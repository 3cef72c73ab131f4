/*
 * Renders a grid cell where the user types a display name for a new custom attribute, and turns
 * that entry into a stored definition and column. The text box's updater key "%<config
 * name>%CustomAttributeColumn" is the key Evaluate later reads from the submitted fake values.
 * Evaluate derives a unique attribute name, writes it to the real values and asks the column
 * manager to create a column on the owning asset type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;

namespace ElviRa.Web
{
    public class CustomAttributeColumn : CustomColumnTerm
    {
        public CustomAttributeColumn(IProfile config) : base(config)
        {
            Title = Config["Title"].Value;
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            #region Input Type Text Box

            // The updater key must stay identical to the one Evaluate reads.
            var txtCustomAttribute = new V1TextBox("text")
                                         {
                                             Attributes =
                                                 {
                                                     {
                                                         "_v1_updater",
                                                         "%" + Config.Name + "%CustomAttributeColumn"
                                                         },
                                                     {"dragsource", "false"}
                                                 },
                                             ID = "input-attributedefinition-name"
                                         };
            // Name mirrors the ID so the input posts under a predictable name.
            txtCustomAttribute.Attributes.Add("name", txtCustomAttribute.ID);
            #endregion 

            var reqValidator = new RequiredDomValidator(args.ScriptSite)
                                       {ErrorMessage = Global.Loc.Resolve("Validation'Required'" + Title), ControlToValidate = txtCustomAttribute.ID};

            var spanError = new V1Span("error"){" * ", reqValidator};

           // We specifiy an "error" attribute on this span since we want to know when it is for our specific attribute.
            spanError.Attributes.Add("error", Config.Name);

            var container = new V1Container {txtCustomAttribute, spanError};

            return container;
        }

        public override bool Evaluate(Asset asset, NameValueCollection fakeValues, NameValueCollection realValues, ArrayList used)
        {
            // Oid of the asset type that the new attribute definition belongs to.
            Oid asstOther = (Oid)asset.GetAttribute(ColumnTerm.Meta.GetAttributeDefinition("AttributeDefinition.Asset")).Value;
            // Apostrophes are removed from the display name before it is used for both the stored
            // name and the column label.
            string displayname = fakeValues["%" + Config.Name + "%CustomAttributeColumn"].Replace("'", string.Empty);
            string attributename = GetAttributeName(displayname);
            realValues["AttributeDefinition.Name"] = attributename;
            string atype = GetAssetTypeName(asstOther);
            IAssetType typeOther = Global.MetaModel.GetAssetType(atype);
            Global.ColumnManager.CreateNonCannedAttributeColumn(displayname, attributename, typeOther.Token);
            // Always reports success; failures surface only as exceptions from the calls above.
            return true;
        }

        private string GetAssetTypeName(Oid oid)
        {
            return (string)Global.ServicesFrontEnd.RetrieveValue(oid, oid.AssetType.NameAttribute);
        }

        private string GetAttributeName(string customername)
        {
            string name = Helper.CleanCustomAttributeName("Custom_" + customername);

            IAttributeDefinition attribNameDef = Global.MetaModel.GetAttributeDefinition("AttributeDefinition.Name");
            IQuery2 duplicateNameQuery = new Query2(Global.MetaModel.GetAssetType("AttributeDefinition"));
            // Deleted definitions count too, so a new attribute never reuses the name of a deleted
            // one.
            duplicateNameQuery.ConsiderDeleted = true;
            duplicateNameQuery.Selection.Add(attribNameDef);
            duplicateNameQuery.Find = new QueryFind(attribNameDef, name);
            AssetList duplicateNames = Global.ServicesFrontEnd.Retrieve(duplicateNameQuery).Assets;
            // Comparison ignores case, so "custom_risk" blocks "Custom_Risk".
            ISet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Asset attribute in duplicateNames)
            {  
                names.Add((string)attribute.GetAttribute(attribNameDef).Value);
            }
            string unique = name;
            // Numbering starts at 2. If "Custom_Risk" exists, the result is "Custom_Risk2"; if
            // that also exists, "Custom_Risk3".
            for (int count = 2; names.Contains(unique); ++count)
            {
                unique = name + count.ToString(CultureInfo.InvariantCulture);
            }
            return unique;
        }

    }
}
