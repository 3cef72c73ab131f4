// Stand-in for the PubSub package, which no registry serves: an in-process hub whose
// subscriptions belong to the object they were made on. Only Publish and Subscribe, the members
// ElviRa.Infrastructure.Messaging.InternalMessenger calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace PubSub
{
	public static class PubSubExtensions
	{
		private static readonly ConditionalWeakTable<object, List<Handler>> Hubs = new ConditionalWeakTable<object, List<Handler>>();

		private sealed class Handler
		{
			public Type MessageType;
			public Delegate Action;
		}

		/// <summary>
		/// Calls, in subscription order, every handler on this object whose message type the
		/// message is an instance of.
		/// </summary>
		public static void Publish<T>(this object obj, T data)
		{
			List<Handler> handlers = Hubs.GetOrCreateValue(obj);
			Handler[] current;
			lock (handlers)
			{
				current = handlers.ToArray();
			}
			foreach (Handler handler in current)
			{
				if (data != null && handler.MessageType.IsInstanceOfType(data) || data == null && handler.MessageType == typeof(T))
				{
					try
					{
						handler.Action.DynamicInvoke(data);
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
			}
		}

		public static void Subscribe<T>(this object obj, Action<T> handler)
		{
			List<Handler> handlers = Hubs.GetOrCreateValue(obj);
			lock (handlers)
			{
				handlers.Add(new Handler { MessageType = typeof(T), Action = handler });
			}
		}
	}
}
