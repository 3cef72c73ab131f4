/*
 * A dropdown display field whose read-only display is the encoded Text, and whose option list is
 * built to always contain the current value.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;

namespace ElviRa.Web.Helpers 
{
    /// <summary>Custom Dropdown Display Field.</summary>
    public class CustomDropdownDisplayField : CustomDisplayField
    {
        /// <summary>Gets/Sets DropdownValues.</summary>
        /// <returns>Dropdown values.</returns>
        /// <example>Epic, Defect</example>
        public IEnumerable<ListItem> DropdownValues { get; set; }

        /// <summary>Gets DropdownValuesWithCurrentValue.</summary>
        /// <returns>Dropdown with value.</returns>
        protected IEnumerable<ListItem> DropdownValuesWithCurrentValue
        {
            get
            {
                // addValue becomes true once any option's value equals Value.ToString(). If none
                // does, one extra item made from Text and the current value is yielded after the
                // others. Example: options with values 1 and 2 and a current value of 3 yield a
                // third item (Text, "3"). The list is rebuilt on each enumeration.
                var addValue = false;

                foreach (var item in DropdownValues)
                {
                    addValue |= item.Value == Value.ToString();

                    yield return item;
                }

                if (!addValue)
                {
                    yield return new ListItem(Text, Value.ToString());
                }
            }
        }

        /// <summary>Gets/Sets Text.</summary>
        /// <returns>String.</returns>
        public string Text { get; set; }

        /// <summary>DisplayElement method.</summary>
        /// <returns>HTML-encoded text.</returns>
        public override string DisplayElement() 
        {
            return HttpUtility.HtmlEncode(Text);
        }
    }
}
