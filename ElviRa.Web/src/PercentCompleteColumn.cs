using System;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Profile;
using ElviRa.Web.Util;
using ElviRa.Utility.Extensions;

#pragma warning disable 1591 // No documentation requirement for terms
namespace ElviRa.Web {
    public class PercentCompleteColumn : CustomColumnTerm {

        private IAttributeDefinition _amountDoneDef;
        private IAttributeDefinition _amountTodoDef;
        private IAttributeDefinition _countDoneDef;
        private IAttributeDefinition _countTodoDef;
        private IUserSettingsService _userSettings;

        public override Justification Justification {
            get { return Justification.Center; }
        }

        public PercentCompleteColumn(ElviRa.Profile.IProfile config) : base(config, "AssetTypeKey") {
             _userSettings = Locator.Resolve<IUserSettingsService>();
            _countDoneDef = AddDefinitionToSelection(config, "CountDone");
            _countTodoDef = AddDefinitionToSelection(config, "CountToDo");
            _amountDoneDef = AddDefinitionToSelection(config, "AmountDone");
            _amountTodoDef = AddDefinitionToSelection(config, "AmountToDo");
            // Title, token and name are all "%" followed by the profile's name.
            Title = Token = Name = "%" + Config.Name;
        }

        private IAttributeDefinition AddDefinitionToSelection(ElviRa.Profile.IProfile config, string key) {
            string token = config[key].Value;
            // Returns null when the profile has no entry value for the key, which disables the
            // count path in GetCalculatedValues.
            if(token == null) { return null; }
            var def = ColumnTerm.Meta.GetAttributeDefinition(token);
            // Prevents duplicate selection entries when two keys name the same attribute.
            if(!Selection.Contains(def)) { Selection.Add(def); }
            return def;
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            double percent;
            string message = null;
            double done, todo;
            GetCalculatedValues(args, out done, out todo, out percent);
            double count = done + todo;
            if(count > 0.0) {
                message = string.Format(Config["MessageFormat"].Value, done, count, done / count, percent);
            }
            string text = string.Format(Config["Format"].Value, percent);
            var renderer = new V1Span {
                                          text,
                                          new V1Container()
                                      };
            // The tooltip is added only when the total is positive.
            if(message != null) { renderer.Attributes.Add("title", message); }
            return renderer;
        }

        public override object GetExportValue(CellArguments args) {
            double percent, done, todo;
            GetCalculatedValues(args, out done, out todo, out percent);
            // Math.Round rounds midpoints to even, so 62.5 becomes 62.
            return Math.Round(percent);
        }

        public override string GetStringValue(CellArguments args) {
            double percent, done, todo;
            GetCalculatedValues(args, out done, out todo, out percent);
            return Math.Round(percent).ToString();
        }

        private void GetCalculatedValues(CellArguments args, out double done, out double todo, out double percent) {
            percent = done = todo = 0.0;
            // An asset with a null Oid leaves all three outputs at 0.
            if(!args.Asset.Oid.IsNull) {
                // Both count definitions must be configured for count mode. Otherwise the amount
                // pair is used even when ByCount is on.
                if(_userSettings.ByCount && _countDoneDef != null && _countTodoDef != null) {
                    done = args.Asset.GetAttribute(_countDoneDef).Value.OrElse(0.0);
                    todo = args.Asset.GetAttribute(_countTodoDef).Value.OrElse(0.0);
                } else {
                    done = args.Asset.GetAttribute(_amountDoneDef).Value.OrElse(0.0);
                    todo = args.Asset.GetAttribute(_amountTodoDef).Value.OrElse(0.0);
                }
                var projected = done + todo;
                // A zero total leaves percent at 0 instead of dividing by zero.
                if(projected > 0.0) { percent = done / projected * 100.0; }
            }
        }

        public override bool IsFilterable {
            get { return false; }
        }
    }
}
