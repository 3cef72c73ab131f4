/*
 * Exposes a read-only ColorName whose only source is the write-only EpicColorName setter, which is
 * bound to the epic category's color attribute definition.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Services
{
    public class BaseAssetSearchResult : BaseAssetWithWorkitemNumber
    {
        private string _colorName;
        public string ColorName { get { return _colorName; } }
        
        [AttributeDefinition("Epic.Category.ColorName")]
        public string EpicColorName
        {
            set { _colorName = value; }
        }
    }
}
