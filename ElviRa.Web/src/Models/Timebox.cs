/*
 * Maps a timebox name with a truncating display helper, and defines a shared "None" move target
 * whose oid token is the null oid.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Timebox")]
    public class Timebox : DTO
    {
        [AttributeDefinition("Name")]
        public string DisplayName { get; set; }

        /// <summary>
        /// The result can be up to four characters longer than length, since " ..." is appended
        /// after the cut.
        /// </summary>
        public string LimitedDisplayName(int length) {
            if (DisplayName.Length > length) {
                return DisplayName.Substring(0, length) + " ...";
            }
            return DisplayName;
        }
    }
    
    [AssetType("Timebox")]
    public class MoveToIterationTarget : MoveToTargetDTO
    {
        public static readonly MoveToIterationTarget None = new MoveToIterationTarget {Name = ElviRa.Localization.V1LocalizableString.Create("RowName'None"), OidToken = Oid.Null.Token };
    }
}
