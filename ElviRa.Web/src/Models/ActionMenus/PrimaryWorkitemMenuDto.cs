/*
 * Menu data shared by primary workitems such as defects. It adds copy, delete and close-rule
 * fields to WorkitemMenuDto.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    public class PrimaryWorkitemMenuDto : WorkitemMenuDto
    {
        [AttributeDefinition("CheckCopy")]
        public bool CheckCopy { get; set; }

        /// <summary>
        /// These dotted paths read through the scope's scheme, and the quick-close item uses the
        /// two values together.
        /// </summary>
        [AttributeDefinition("Scope.Scheme.IsRequiredAtClose")]
        public bool IsRequiredAtClose { get; set; }

        [AttributeDefinition("Scope.Scheme.ImportantFields")]
        public IEnumerable<string> ImportantFields { get; set; }

        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }
    }
}
