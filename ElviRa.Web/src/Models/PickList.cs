/*
 * Turns picks into MVC select list items, indenting each name and marking as selected the pick
 * whose oid equals the field's value. Pick carries oid, name, indent and asset type; AssetPick
 * adds asset details such as number, state and color.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace ElviRa.Web.Models
{
    public class PickList : Field<string>
    {
        public PickList(string attributeName): base(attributeName)
        {
        }

        public IEnumerable<Pick> Picks { get; set; }

        public IEnumerable<SelectListItem> SelectListItems
        {
            get {
                // An indent of 2 puts six non-breaking spaces before the name; the projection is
                // lazy, so Picks and Value are read when the result is enumerated.
                return Picks.Select(pick => new SelectListItem { 
                    Value = pick.Oid, 
                    Text = new string('\u00A0', pick.Indent * 3) + pick.Name, 
                    Selected = pick.Oid == Value }); 
            }
        }
    }

    public class Pick
    {
        public string Oid { get; set; }
        public string Name { get; set; }
        public int Indent { get; set; }
        
        public string AssetType { get; set; }
    }

    public class AssetPick : Pick
    {
        public string Number { get; set; }
        public System.DateTime ChangeDateUTC { get; set; }
        public string Description { get; set; }
        public bool IsClosed { get; set; }
        public string ImageOid { get; set; }
        public string ColorName { get; set; }
        public byte AssetState { get; set; }
    }
}
