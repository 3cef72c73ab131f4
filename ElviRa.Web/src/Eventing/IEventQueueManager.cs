using ElviRa.Eventing;

namespace ElviRa.Web.Eventing {
	/// <summary>
	/// Defines an interface for starting and stopping an Event Queue.
	/// </summary>
	public interface IEventQueueManager {
		/// <summary>
		/// Starts the Queue.
		/// </summary>
		void Start(IEventQueue eventQueue);

		/// <summary>
		/// Stops the Queue.
		/// </summary>
		void Stop();
	}
}
