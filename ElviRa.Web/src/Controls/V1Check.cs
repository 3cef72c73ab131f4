/*
 * A checkbox input; V1CheckBase writes its name and checked state.
 */
namespace ElviRa.Web.Controls
{
	public class V1Check : V1CheckBase
    {
        protected override string Type
        {
            get { return "checkbox"; }
        }

        public V1Check()
            : base(null)
        {
        }

        public V1Check(string cssclass)
            : base(cssclass)
        {
        }
    }
}
