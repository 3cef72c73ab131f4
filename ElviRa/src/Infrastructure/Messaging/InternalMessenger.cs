/*
 * Relays in-process messages through the PubSub calls made on the private _pubSub object. Publish
 * hands a message straight to it. Subscribe registers a callback that, for each message of type T,
 * resolves a handler of the given type through Locator and passes the message to it.
 */
using System;
using PubSub;
using ElviRa.ServiceLocator;

namespace ElviRa.Infrastructure.Messaging
{
	public class InternalMessenger : IPublishInternalMessages, ISubscribeToInternalMessages
	{
		private readonly object _pubSub = new object();

		public void Publish<T>(T message) where T : class
		{
			_pubSub.Publish(message);
		}

		public void Subscribe<T>(Type handlerType) where T : class
		{
			// The handler type is checked once, at subscription time, so a mismatched type fails
			// here and not on each publish.
			if (!typeof (IHandleMessage<T>).IsAssignableFrom(handlerType))
			{
				var message = "Argument must be of type IHandleMessage<" + typeof (T).FullName + "> but was of type " + handlerType.FullName;
				throw new ArgumentTypeException(message, handlerType, "handlerType");
			}

			Action<T> callback = publishedEvent =>
			                     	{
			                     		var handler = Locator.Resolve<IHandleMessage<T>>(handlerType);
			                     		handler.Handle(publishedEvent);
			                     	};
			_pubSub.Subscribe(callback);
		}
	}
}
