/*
 * Hosts a widget, named by the profile's UseControl value, inside a centered grid cell. The
 * attributes that the widget's profile names are added to the column's selection first. The
 * control path and its profile are read lazily from the column config and cached on first use, and
 * the constructor already triggers that through AddDefinitionToSelection.
 */
using ElviRa.Profile;
using ElviRa.Web.Controls;

namespace ElviRa.Web {
    public class MinibarColumn : CustomColumnTerm {
        private string _controlpath;
        private IProfile _controlprofile;

        private string ControlPath {
            get {
                if(_controlpath == null) {
                    _controlpath = Config["UseControl"].Value;
                }
                return _controlpath;
            }
        }

        private IProfile ControlProfile {
            get {
                if(_controlprofile == null) {
                    _controlprofile = Config[ControlPath];
                }
                return _controlprofile;
            }
        }

        public MinibarColumn(IProfile config) : base(config, "AssetType") {
            Title = Config["Title"].Value;

            AddDefinitionToSelection("GoalStart");
            AddDefinitionToSelection("GoalProgress");
            AddDefinitionToSelection("GoalEnd");
            AddDefinitionToSelection("AmountDone");
            AddDefinitionToSelection("AmountToDo");
            AddDefinitionToSelection("CountDone");
            AddDefinitionToSelection("CountToDo");
            AddDefinitionToSelection("GroupSelection");
            AddDefinitionToSelection("NullSelection");
        }

        /// <summary>
        /// Adds the attribute named by the given control profile entry. Empty names and names
        /// starting with '$' are skipped and never looked up in Meta.
        /// </summary>
        private void AddDefinitionToSelection(string name) {
            string attName = ControlProfile[name].Value;
            if(!string.IsNullOrEmpty(attName) && attName[0] != '$') {
                Selection.Add(Meta.GetAttributeDefinition(attName));
            }
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            // Rows whose asset has a null OID render an empty container.
            if(args.Asset.Oid.IsNull) {
                return new V1Container();
            }

            Widget widget = Widget.CreateWidget(ControlPath, Config, null, args.Asset);

            // When a hosting control is supplied, the widget is also added to that control's
            // children as well as to the returned container.
            if(args.Control != null) {
                args.Control.Controls.Add(widget);
            }

            return new V1Container(){widget};
        }

        public override Justification Justification => Justification.Center;
    }
}
