/*
 * One interface builds password-reset and invite links from a data string or key; the other sends
 * the reset and invite emails.
 */
namespace ElviRa.Web.Util
{
	public interface IPredefinedMessageHelper
	{
		string CreatePasswordResetLink(string resetData);
		string InviteUrl(string key);
	}

	public interface ISendPredefinedSmtpMessage
	{
		void SendResetPasswordEmail(string addressToSendTo, string key);
		void SendInviteEmail(string memberEmail, string key, bool collaborator);
	}
}
