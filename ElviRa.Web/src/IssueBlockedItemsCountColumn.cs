/*
 * Read-only Issue column showing how many work items the issue blocks, centered and exportable as
 * an integer. Every value path goes through GetValue, which converts the loaded count attribute to
 * an int. The string value, raw text and export value therefore always agree.
 */
using System;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;

namespace ElviRa.Web
{
    public class IssueBlockedItemsCountColumn : CustomColumnTerm
    {
        public IssueBlockedItemsCountColumn(Profile.IProfile config) : base(config)
        {
            AssetTypes = new AssetTypeSelection("Issue", Meta);
            // Adding the count to the selection loads it with each issue row.
            Selection.Add(BlockedWorkitemsCountDefinition);
            Title = "ColumnTitle'BlockedItems";
        }

        public IAttributeDefinition BlockedWorkitemsCountDefinition
        {
            // Resolves the definition on every access.
            get { return Helper.ToAttributeDefinition("Issue.BlockedWorkitemsCount"); }
        }

        public override AttributeSelection GetNeededAttributes(ControlManager.IControlManager controlManager)
        {
            // The count attribute is the only one this column needs.
            var selection = new AttributeSelection
            {
                BlockedWorkitemsCountDefinition
            };
            return selection;
        }

        public override object GetValue(CellArguments args)
        {
            // Convert.ToInt32 turns a null value into 0, so an issue without a loaded count shows
            // 0.
            return Convert.ToInt32(args.Asset.GetAttributeValue(BlockedWorkitemsCountDefinition));
        }

        public override string GetStringValue(CellArguments args)
        {
             return GetValue(args).ToString();
        }

        public override object GetExportValue(CellArguments args)
        {
            return GetValue(args);
        }

        public override string GetRawText(CellArguments args)
        {
            return GetValue(args).ToString();
        }

        public override Type GetExportValueType(CellArguments args)
        {
            // Matches the boxed int that GetExportValue returns.
            return typeof(int);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            return new V1Span
            {
                GetStringValue(args)
            };
        }

        public override Justification Justification
        {
            get { return Justification.Center; }
        }

        public override bool IsExportable
        {
            get { return true; }
        }

        public override bool IsEditable
        {
            get { return false; }
        }
    }
}
