/*
 * A V1Input rendered with type "password", with or without a CSS class.
 */
namespace ElviRa.Web.Controls.Forms
{
	public class V1PasswordBox : V1Input
	{
		protected override string Type
		{
			get { return "password"; }
		}

	    public V1PasswordBox() : base(null)
	    {
	    }

	    public V1PasswordBox(string cssclass) : base(cssclass)
	    {
	    }
	}
}
