/*
 * Grid column for one attribute named in the profile. The constructor takes the title, name, token
 * and asset type from that attribute's definition and selects it along with the attributes its
 * valid values need. Each cell hooks the handlers listed under the profile's Events node onto the
 * control from the base renderer.
 */
using ElviRa.Profile;


namespace ElviRa.Web {
    public class TextAttributeColumn : CustomColumnTerm {

        public ChildEnumeratingProfile Events {
            // A new wrapper is built from Config on every access.
            get { return new ChildEnumeratingProfile(Config["Events"]); }
        }

        private IAttributeDefinition _definition;

        public TextAttributeColumn(IProfile config) : base(config) {

            var name = Config["AttributeDefinition"].Value;
            _definition = Meta.GetAttributeDefinition(name);
            Title = _definition.DisplayName;
            Name = _definition.DisplayName;
            Token = _definition.Token;
            AssetTypes = new AssetTypeSelection(_definition.AssetType);
            Selection.Add(_definition);
            Selection.Add(ValidValuesHelper.GetValidValuesNeededAttributes(_definition));
        }


        public override Controls.V1ControlRenderer GetCellContents(CellArguments args) {

            var control = base.GetCellContents(args);

            foreach (IProfile child in Events) {
                // Passes each child's own value and the value of its Handler child to the hook.
                Controls.Widget.HookEvent(control, child.Value, child["Handler"].Value);
            }

            return control;

        }
    }
}
