/*
 * Renders a sortable, editable, centered grid column for one date attribute. The attribute's
 * definition name comes from the column profile. When a row is shown in view mode and its date is
 * earlier than today's local date, the cell is wrapped in an "overdue" span. The constructor
 * resolves the definition once and merges it into the column's attribute selection, so the value,
 * token, type and editability methods all read the same cached definition. Sorting looks for the
 * selected attribute in the query's order-by chain before falling back to the base behaviour.
 */
using System;
using System.Collections.Generic;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;

namespace ElviRa.Web {
    public class ExpiringDateColumn : CustomColumnTerm {
        /// <summary>
        /// Resolved once in the constructor from the profile's AttributeDefinition value; every
        /// per-cell method below delegates to it.
        /// </summary>
        private readonly IAttributeDefinition _dateDefinition;

        public override bool IsSortable {
            get {
                return true;
            }
        }

        public override bool IsEditable {
            get {
                return true;
            }
        }

        public override Justification Justification {
            get {
                return Justification.Center;
            }
        }

        public ExpiringDateColumn(IProfile config)
            : base(config, "AssetTypeKey") {
            Title = Config["Title"].Value;
            var definitionName = Config["AttributeDefinition"].Value;

            _dateDefinition = Meta.GetAttributeDefinition(definitionName);
            // Merging keeps any attributes the base constructor selected and adds the date, so the
            // date is fetched with each asset.
            Selection = AttributeSelection.Merge(Selection, new AttributeSelection(definitionName, Meta));
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            V1ControlRenderer contents = GetCellContents(args, _dateDefinition);

            // Only view mode gets the overdue marker, and a null date is never overdue. The
            // comparison uses today's date part, so a stored date one day before today is wrapped,
            // while a date-only value equal to today is not.
            if(args.ControlMode == ControlMode.View) {
                var date = new DB.DateTime(args.Asset.GetAttribute(_dateDefinition).Value);

                if(!date.IsNull) {
                    if(Global.Time.LocalNow.Date > (DateTime)date) {
                        return new V1Span("overdue") { contents };
                    }
                }
            }

            return contents;
        }

        public override IAttribute GetAttribute(CellArguments args, Asset a) {
            return a.GetAttribute(_dateDefinition);
        }

        public override string GetDataType(CellArguments args) {
            return _dateDefinition.AttributeType.ToString();
        }

        public override string GetToken(CellArguments args) {
            return _dateDefinition.Token;
        }

        public override bool GetIsEditable(CellArguments args) {
            return !_dateDefinition.IsReadOnly;
        }

        public override ColumnSelection.ColumnSort GetSort(IQuery2 query) {
            // Walks the query and each nested SubQuery, returning the direction of the first level
            // whose OrderBy contains Selection[0]; if no level orders by it, the base sort
            // decides.
            for(var q = query; q != null; q = q.SubQuery) {
                if(q.OrderBy[Selection[0]] != null) {
                    return ColumnSelection.GetColumnSort(q.OrderBy[Selection[0]].Direction);
                }
            }
            return base.GetSort(query);
        }

        public override string GetStringValue(CellArguments args) {
            return GetStringValueFromAttributeDefinition(_dateDefinition, args);
        }

        public override object GetExportValue(CellArguments args) {
            return GetValueFromAttributeDefinition(_dateDefinition, args);
        }

        public override string GetRawText(CellArguments args) {
            return Global.ControlManager.GetRawText(Selection[0], args.Asset, ControlManager.ControlInfo.RenderMode.ReadOnly, args.PendingUpdates, args.List);
        }

        public override Type GetExportValueType(CellArguments args) {
            return GetExportValueTypeFromAttributeDefinition(_dateDefinition);
        }

        public override bool IsRequired => _dateDefinition.IsRequired;
    }
}
