/*
 * Multiselect entries for regression test lists: inactivate, reactivate and delete open popup
 * widgets by path, and move-to-project opens an MVC modal dialog. Every entry here is shown and
 * enabled unconditionally, so availability does not depend on the selection. Each sets only its
 * Tag and passes routing data to its base class, which supplies the Href.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus {
    #region multiselect

    public class RegressionTestInactivateMultiAction : MultiselectPopupActionItem {
        private readonly IContextManager _ctx;
        private readonly IDataRetriever _dataRetriever;

        public RegressionTestInactivateMultiAction(IContextManager ctx, IDataRetriever dataRetriever) : base("Widgets/Popups/InactivateRegressionTests") {
            _ctx = ctx;
            _dataRetriever = dataRetriever;
        }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        /// <summary>
        /// The tag carries no asset name, unlike the single-selection
        /// Link'Inactivate'RegressionTest tag.
        /// </summary>
        public override string Tag {
            get { return "Link'Inactivate"; }
        }
    }

    public class RegressionTestReactivateMultiAction : MultiselectPopupActionItem {
        public RegressionTestReactivateMultiAction() : base("Widgets/Popups/ReactivateRegressionTests") {}

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Reactivate"; }
        }
    }

    public class RegressionTestDeleteMultiAction : MultiselectPopupActionItem {
        public RegressionTestDeleteMultiAction() : base("Widgets/Popups/DeleteRegressionTests") {}

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Delete";}
        }
    }

    public class RegressionTestMoveToProjectMultiAction : MultiselectMvcModalActionItem
    {
        /// <summary>
        /// Passes Project and MoveRegressionTestToProjectDialog to the modal base, so this dialog
        /// is addressed under Project rather than under a regression-test name.
        /// </summary>
        public RegressionTestMoveToProjectMultiAction()
            : base("Project", "MoveRegressionTestToProjectDialog")
        {
        }

        public override bool Visible
        {
            get { return true; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'MovetoProject"; }
        }
    }

    #endregion
}
