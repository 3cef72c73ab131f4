/*
 * A V1Input rendered with type "hidden"; the parameterless constructor passes a null CSS class.
 */
namespace ElviRa.Web.Controls.Forms
{
    public class V1Hidden : V1Input
    {
        protected override string Type
        {
            get { return "hidden"; }
        }

        public V1Hidden() : base(null)
        {
        }

        public V1Hidden(string cssclass) : base(cssclass)
        {
        }
    }
}
