/*
 * Fills a dropdown from a fixed map of items instead of from queried assets. Each key is localized
 * for the shown text, and each value becomes the item's value.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Filters.Renderers
{
    public class BasicDropDown : BaseDropDown
    {
        public readonly IDictionary<string, string> Items;
        protected readonly ILocalizer Loc;
        
        public BasicDropDown(IFilterMeta meta, Configuration configuration) : this(meta, configuration, new Dictionary<string, string>()) { }
        
        /// <summary>
        /// The dictionary passed in is used as is and stays public through Items, so entries added
        /// later, as DedupedDropDown does, also appear in the list.
        /// </summary>
        public BasicDropDown(IFilterMeta meta, Configuration configuration, IDictionary<string, string> items) : base(meta, configuration)
        {
            Items = items;
            Loc = Locator.Resolve<ILocalizer>();
        }
        
        protected override Func<Asset, string> Transformer
        {
            get { throw new NotImplementedException(); }
        }
        
        protected override void FillDropDown(V1DropDownList list)
        {
            foreach (var i in Items)
            {
                list.AddItem(new ListItem(Loc.Resolve(i.Key), i.Value));
            }
        }
    }
}
