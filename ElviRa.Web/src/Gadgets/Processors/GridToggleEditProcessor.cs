/*
 * Sets whether a named column in the grid's new layout is editable, based on an
 * "EditabilityDirection" of "MakeEditable" or "MakeUnEditable".
 */
using System.Collections;
using ElviRa.Web.Settings;


namespace ElviRa.Web.Gadgets.Processors {
    public class GridToggleEditProcessor : GadgetParameterConsumerProcessor {
        public override string PropertyName { get { return "GridSetColumEditability"; } }

        protected override void InternalProcess(GadgetParameters parms, object obj) {
            IDictionary dict = (IDictionary) obj;
            IGridSettings settings = (IGridSettings) parms.Settings;
            var columnName = (string) dict["Name"];
            // A missing direction becomes "", and like any other unrecognized value it leaves the
            // layout unchanged.
            var desiredEditability = (string) dict["EditabilityDirection"] ?? "";
            bool editable;

            if (desiredEditability == "MakeEditable")
            {
                editable = true;
            }
            else if (desiredEditability == "MakeUnEditable")
            {
                editable = false;
            }
            else return;

            // Columns not in the new layout are skipped. Editable is stored as text, so true
            // becomes "True".
            if (settings.NewLayout.Columns.Contains(columnName))
            {
                settings.NewLayout.Columns[columnName].Editable = editable.ToString();
            }
        }
    }
}
