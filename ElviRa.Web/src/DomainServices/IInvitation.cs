/*
 * A prepared invitation that is delivered by calling Send with no arguments.
 */
namespace ElviRa.Web.DomainServices {
	public interface IInvitation {
		void Send();
	}
}
