/*
 * Sets up Test Set action menus: a DTO whose fields all come from PrimaryWorkitemMenuDto, three
 * menus that choose different entry lists over that same DTO, and the edit entry.
 * TestSetActionMenu offers adding a test next to copying and has no assign or track entries. The
 * story-board card menu adds assign and track but no add-test entry. The test-board card menu has
 * both, with add-test after the state-change group. Both card menus end with Delete, while
 * TestSetActionMenu ends with Watch and Unwatch.
 */
using System;
using System.Collections.Generic;
using System.Web;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    /// <summary>
    /// Tagged with the TestSet asset type and adds no members, so every field it carries, including
    /// the ScopeAssetState used by the edit entry, is inherited.
    /// </summary>
    [AssetType("TestSet")]
    public class TestSetActionMenuDto  : PrimaryWorkitemMenuDto
    {

    }

    public class TestSetActionMenu : ActionMenu
    {
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(TestSetEditAction),
            typeof(Separator),
            typeof(TestSetAddTestAction),
            typeof(TestSetCopyAction),
            typeof(Separator),
            typeof(TestSetBlockSubmenu),
            typeof(TestSetInactivateAction),
            typeof(TestSetReactivateAction),
            typeof(Separator),
            typeof(TestSetDeleteAction),
            typeof(Separator),
            typeof(TestSetWatchAction),
            typeof(TestSetUnwatchAction)
        };

        public TestSetActionMenu(TestSetActionMenuDto dto)
            : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }

    public class StoryBoardTestSetCardActionMenu : ActionMenu
    {
        /// <summary>
        /// Unlike TestSetActionMenu, includes assign and track entries, leaves out adding a test,
        /// and moves Delete to the end.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(TestSetEditAction),
            typeof(Separator),
            typeof(TestSetCopyAction),
            typeof(Separator),
            typeof(TestSetAssignAction),
            typeof(TestSetTrackAction),
            typeof(TestSetBlockSubmenu),
            typeof(TestSetInactivateAction),
            typeof(TestSetReactivateAction),
            typeof(Separator),
            typeof(TestSetWatchAction),
            typeof(TestSetUnwatchAction),
            typeof(Separator),
            typeof(TestSetDeleteAction)
        };

        public StoryBoardTestSetCardActionMenu(TestSetActionMenuDto dto)
            : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }

    public class TestBoardTestSetCardActionMenu : ActionMenu
    {
        /// <summary>
        /// Same as the story-board card list, plus the add-test entry in its own group after
        /// reactivate.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(TestSetEditAction),
            typeof(Separator),
            typeof(TestSetCopyAction),
            typeof(Separator),
            typeof(TestSetAssignAction),
            typeof(TestSetTrackAction),
            typeof(TestSetBlockSubmenu),
            typeof(TestSetInactivateAction),
            typeof(TestSetReactivateAction),
            typeof(Separator),
            typeof(TestSetAddTestAction),
            typeof(Separator),
            typeof(TestSetWatchAction),
            typeof(TestSetUnwatchAction),
            typeof(Separator),
            typeof(TestSetDeleteAction)
        };

        public TestBoardTestSetCardActionMenu(TestSetActionMenuDto dto)
            : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }

    public class TestSetEditAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;

        public TestSetEditAction(TestSetActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get
            {
                return true;
            }
        }

        public bool Enabled
        {
            // Editing needs both the scope and the test set below Closed and the test set not
            // read-only; for example, an open test set in a closed scope gives false.
            get { return _dto.ScopeAssetState < AssetState.Closed && _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/QuickEditTestSet"; }
        }

        public string Tag
        {
            get { return "Link'Edit'TestSet"; }
        }
    }
}
