/*
 * Shows a message div whose text comes from a MessageText parameter or else from localizing a tag.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
	[Settings( typeof(MessageSettings) )]
	public class MessageGadget : Gadget, INeedLocalizer
	{
		private ILocalizer _localizer;

		protected IMessageSettings Settings { get { return (IMessageSettings)base.Settings; } }

	    public ILocalizer Localizer
		{
			set
			{
				_localizer = value;
			}
		}

        protected override ICompositeRenderable TopLevelElement
		{
			get
			{
				var result = new V1Div( Settings.MessageClass ?? "message" );
				// The div's class defaults to "message". Without MessageText, the tag comes from
				// the MessageTag parameter, then the setting; the localizer must be set first,
				// since the property has only a setter.
				var text = (string)Parameters["MessageText"];
				if( text == null )
				{
					var tag = (string)Parameters["MessageTag"];
					if( tag == null )
						tag = Settings.MessageTag;
					text = _localizer.Resolve( tag );
				}
				result.AddControl( text );
				return result;
			}
		}
	}
}
