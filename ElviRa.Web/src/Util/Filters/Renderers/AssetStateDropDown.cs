/*
 * A drop-down with two asset states, Future and Proposed. Each option is keyed by its integer enum
 * value as a string and labeled with the localized enum name. It is always visible, and selecting
 * the current value is left to the base class.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util.Filters.Renderers
{
    public class AssetStateDropDown : AbstractDropDown
    {
        public AssetStateDropDown(IFilterMeta meta, AbstractDropDown.Configuration configuration) : base(meta, configuration)
        {
        }

        /// <summary>
        /// A new dictionary is built on each access, so the Global.Loc lookups run every time.
        /// </summary>
        public IDictionary<string, string> Options => new Dictionary<string, string>
        {
            {((int)AssetState.Future).ToString(), Global.Loc.Resolve(AssetState.Future.ToString())},
            {((int)AssetState.Proposed).ToString(), Global.Loc.Resolve(AssetState.Proposed.ToString())}
        };

        /// <summary>
        /// Each ListItem takes the localized label as its text and the integer string as its value.
        /// </summary>
        protected override void FillDropDown(V1DropDownList list) =>
            Options.ForEach(keyPair =>
            {
                list.AddItem(new ListItem(keyPair.Value,keyPair.Key));
            });

        /// <summary>
        /// Visibility does not depend on the list's contents.
        /// </summary>
        protected override bool IsStillVisible(V1DropDownList list) => true;


        protected override void SelectValueDropDown(V1DropDownList list, IFilterResolver resolver)
        {
            var value = Helper.Convert(resolver.LoadValue());
            base.SelectValueDropDown(list, resolver);
        }

    }
}
