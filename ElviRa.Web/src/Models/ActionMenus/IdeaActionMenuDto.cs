/*
 * Holds idea flags and the object token. IsInactive and OidToken are read by
 * IdeaGenerateStoryAction. Each Can flag matches by name one action type listed in IdeaActionMenu,
 * for example CanMarkPlanned and IdeaMarkPlannedAction.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{    
    [AssetType("Idea")]
    public class IdeaActionMenuDto
    {
        [AttributeDefinition()]
        public bool CanMarkInappropriate { get; set; }

        [AttributeDefinition()]
        public bool CanMarkAppropriate { get; set; }

        [AttributeDefinition()]
        public bool CanSuspendAuthor { get; set; }

        [AttributeDefinition()]
        public bool CanEnableAuthor { get; set; }

        [AttributeDefinition()]
        public bool IsInactive { get; set; }
        
        /// <summary>
        /// Appended unencoded to the add-story popup link.
        /// </summary>
        [Oid()]
        public string OidToken { get; set; }

        /// <summary>
        /// An attribute written with or without empty parentheses is the same in C#. Both forms
        /// apply the same parameterless attribute.
        /// </summary>
        [AttributeDefinition]
        public bool CanMarkCandidate { get; set; }

        [AttributeDefinition]
        public bool CanMarkPending { get; set; }

        [AttributeDefinition]
        public bool CanMarkPlanned { get; set; }

        [AttributeDefinition]
        public bool CanMarkNotPlanned { get; set; }

        [AttributeDefinition]
        public bool CanMarkCompleted { get; set; }

        [AttributeDefinition]
        public bool CanEditCategory { get; set; }

    }
}
