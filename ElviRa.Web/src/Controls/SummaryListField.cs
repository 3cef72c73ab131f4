/*
 * Renders a label/count table of how many of the context asset's GroupSelection values fall into
 * each group. The groups are the assets of the type related to the ColumnByAttributeDefinition
 * attribute, and a leading "None" row takes its count from the NullSelection attribute. Groups are
 * fetched once through an IMappingBuilder and marked invalid when their count in the asset's scope
 * is zero. The widget reports itself visible only when there is at least one group value or the
 * null count is nonzero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Controls
{
    public class SummaryListField : Widget
    {
        private ListValue _nullListValue;
        private IList<ListValue> _groups;
        private Asset _asset;

        private ListValue NullListValue
        {
            // Uses "NULL" as its OidToken, and its Count comes from NullSelectionValue when it is
            // first built.
            get { return _nullListValue ?? (_nullListValue = new ListValue()
            {
                 Name = Global.Loc.Resolve("None"),
                 OidToken = "NULL",
                 Count = NullSelectionValue
            }); }
        }

        private IList<ListValue> Groups
        {
            get
            {
                if (_groups == null)
                {
                    var builder = Locator.Resolve<IMappingBuilder>();
                    // The mapped scope count only sets IsInvalid, true when the count is 0; it is
                    // not the displayed Count.
                    _groups = builder.For<ListValue>(this.TargetType.Token)                        
                        .Map<double>(ValidScopeCountAttributeName, (listValue, count) => listValue.IsInvalid = (count == 0)).Retrieve();                        
                    
                    // This reads the Groups property while it is still being built, which is safe
                    // because _groups is already non-null and the getter returns it directly.
                    foreach (var listValue in Groups)
                    {
                        // Counts the group values whose Token equals the group's OidToken, so the
                        // values [X, X, Y] give group X a count of 2.
                        listValue.Count = GroupValues.Count(groupValue => groupValue.Token == listValue.OidToken);
                    }

                    // The "None" row is inserted after counting, so it stays first and is not
                    // matched against group values.
                    _groups.Insert(0, NullListValue);
                }

                return _groups;
            }
        }

        private IAssetType TargetType
        {
            get
            {
                var attribute = Global.MetaModel.GetAttributeDefinition(this.Config["ColumnByAttributeDefinition"].Value);
                return attribute.RelatedAssetType;
            }
        }

        private string ValidScopeCountAttributeName
        {
            // Puts the asset's Scope value into the ID filter of the count path.
            get { return String.Format("SelectedInSchemes.Scopes[ID='{0}'].@Count", this.Asset.GetAttributeValue("Scope")); }
        }

        private int NullSelectionValue
        {
            get
            {
                var attribute = this.Services.Meta.GetAttributeDefinition(this.Config["NullSelection"].Value);                
                // The value is unboxed as a double and then truncated to int, so a null or
                // non-double value throws.
                return (int)(double)(this.Asset.GetAttribute(attribute).Value);
            }
        }

        protected Asset Asset
        {
            get
            {
                // Never returns null: it returns ContextAsset or throws.
                if (ContextAsset != null)
                {                    
                    _asset = ContextAsset;
                }
                else 
                {
                    throw new Exception("MinibarField created without a ContextAsset.");
                }

                return _asset;
            }
            set { _asset = value; }
        }

        public override bool Visible
        {
            get
            {
                return GroupValues.Any() || NullSelectionValue != 0;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (this.Asset != null && Visible)
            {
                CreateControl().Render(writer);
            }
            else
            {
                // A non-breaking space keeps the cell from being empty when nothing is shown.
                writer.Write("&nbsp;");
            }
        }

        private IRenderable CreateControl()
        {          
            var itemGroupsTable = new GridTable();
            itemGroupsTable.Attributes.Add("style", "width: 100%");

            foreach (var target in Groups)
            {
                // A group is shown if it is open and valid, or if it has any count, so a closed
                // group with a count of 3 still appears. The "None" row keeps the default false
                // flags and is always listed.
                if ((!target.IsClosed && !target.IsInvalid) || target.Count != 0)
                {
                    var row = itemGroupsTable.NewRowInDefaultBody();
                    var gridCell = row.NewCell("label");
                    gridCell.Attributes.Add("style", "white-space: nowrap; text-align: left; padding-left: 4px; width: 100%;");

                    var container = HttpUtility.HtmlEncode(target.Name);
                    gridCell.AddControl(container + ": ");

                    gridCell = row.NewCell("value");
                    gridCell.Attributes.Add("style", "text-align: right; padding-right: 4px;  padding-left: 4px; width: 20px;");
                    gridCell.AddControl(target.Count.ToString());
                }
            }

            return itemGroupsTable;
        }

        private IEnumerable<Oid> GroupValues
        {
             get
             {
                 var attribute = Services.Meta.GetAttributeDefinition(this.Config["GroupSelection"].Value);
                 // Each value is cast to Oid, so a value of any other type throws during
                 // enumeration.
                 return this.Asset.GetAttribute(attribute).Values.Cast<Oid>();
             }
        }

        /// <summary>
        /// Instances are filled by the mapping builder through the attribute markers; IsInvalid and
        /// Count are set locally.
        /// </summary>
        private class ListValue
        {
            [OidAttribute]
            public string OidToken { get; set; }            
            
            [AttributeDefinition("Inactive")]
            public bool IsClosed { get; set; }

            public bool IsInvalid { get; set; }

            [AttributeDefinition("Name")]
            public string Name { get; set; }

            public int Count;
        }
    }
}
