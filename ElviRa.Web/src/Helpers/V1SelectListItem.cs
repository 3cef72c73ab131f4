using System.Web.Mvc;

namespace ElviRa.Web.Helpers
{
    /// <summary>JALVERIA select list item class.</summary>
    public class V1SelectListItem : SelectListItem
    {
        /// <summary>Gets/Sets whether item is closed.</summary>
        public bool Closed { get; set; }
        /// <summary>Gets/Sets item indent.</summary>
        public int Indent { get; set; }
    }
}
