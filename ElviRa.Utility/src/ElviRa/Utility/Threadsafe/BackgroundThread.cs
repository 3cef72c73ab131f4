/*
 * Runs message handlers on one dedicated background thread. Callers Post or Signal messages into a
 * blocking queue, and the thread dispatches each message to every handler whose registered type
 * the message's runtime type is assignable to, in registration order. Registrations made from
 * other threads travel through the same queue, so a handler sees only messages queued after its
 * registration. Exceptions thrown by handlers are posted back as messages for any handler
 * registered for them. Dispose queues a ClosingMessage; the thread then dispatches it, drains what
 * is left, completes the queue and announces a ClosedMessage.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ElviRa.Utility.Diagnostics;

namespace ElviRa.Utility.Threadsafe {
	public class BackgroundThread : IDisposable {
		private readonly Thread _thread;
		private readonly BlockingCollection<object> _queue = new BlockingCollection<object>();
		private readonly IList<Handler> _handlers = new List<Handler>();
		/// <summary>
		/// Keys are signal messages still waiting in the queue; the bool value is not used.
		/// </summary>
		private readonly ConcurrentDictionary<object, bool> _signals = new ConcurrentDictionary<object, bool>();
		/// <summary>
		/// Maps each concrete message type seen to the handlers that match it; after construction
		/// it is read and updated only on the worker thread.
		/// </summary>
		private readonly IDictionary<Type, IList<Handler>> _cache = new Dictionary<Type, IList<Handler>>();

		public BackgroundThread(string threadName) {
			_thread = new Thread(ThreadMain) {IsBackground = true, Name = threadName};
			// This handler is added directly because the thread is not running yet; it adds every
			// registration posted later, and the _Signal registration just below is queued ahead
			// of anything a caller can post after construction.
			Register(new Handler<Handler>(Register));
			Register<_Signal>(SignalHandler);
			this._thread.Start();
		}

		public BackgroundThread Register<M>(Action<M> handler) {
			Handler<M> registration = new Handler<M>(handler);
			if(!this.OnBackgroundThread()) {
				this.Post(registration); // post registration message targeted for the Register(Handler) above
			} else {
				this.Register(registration);
			}
			return this;
		}

		private bool OnBackgroundThread() {
			return Thread.CurrentThread.ManagedThreadId == this._thread.ManagedThreadId;
		}

		public void Post(object message) {
			if(message != null) {
				// Once the queue is completed, Add throws InvalidOperationException.
				this._queue.Add(message);
			}
		}

		public void Signal(object message) {
			// An equal message already waiting is not queued again, with equality taken from the
			// message's Equals and GetHashCode.
			if(message != null && this._signals.TryAdd(message, false)) {
				this._queue.Add(new _Signal {Message = message});
			}
		}

		public void Dispose() {
			this.Post(new ClosingMessage());
		}

		private void ThreadMain() {
			try {
				this.MessageLoop();
				this.MessageDrain();
				this.CloseQueue();
			} catch(Exception ex) {
				this.DispatchException(ex);
				// After exception handlers have run inline, the exception is rethrown and escapes
				// the thread unhandled.
				throw;
			} finally {
				this._queue.Dispose();
			}
		}

		private void MessageLoop() {
			object message;
			do {
				// Take blocks until a message arrives; the ClosingMessage is dispatched to its
				// handlers before the loop ends.
				message = this._queue.Take();
				using(Tracing.StartRootBackgroundActivity("BackgroundThread.MessageLoop", EnrichContext(message))) {
					this.Dispatch(message);
				}
			} while(!(message is ClosingMessage));
		}

		private void SignalHandler(_Signal signal) {
			var message = signal.Message;
			bool ignored;
			// The key is removed before dispatch, so signalling the same message during handling
			// queues it again.
			this._signals.TryRemove(message, out ignored);
			this.Dispatch(message);
		}

		private void MessageDrain() {
			object message;
			// Messages posted before the close, including those posted by handlers while draining,
			// are still dispatched.
			while(this._queue.TryTake(out message)) {
				using(Tracing.StartRootBackgroundActivity("BackgroundThread.MessageDrain", EnrichContext(message))) {
					this.Dispatch(message);
				}
			}
		}

		private void CloseQueue() {
			this._queue.CompleteAdding();
			using(Tracing.StartRootBackgroundActivity("BackgroundThread.CloseQueue", null)) {
				this.InlineDispatch(new ClosedMessage());
			}
		}

		private void DispatchException(Exception exception) {
			this._queue.CompleteAdding();
			using(Tracing.StartRootBackgroundActivity("BackgroundThread.DispatchException", EnrichContext(exception))) {
				this.InlineDispatch(exception);
			}
		}

		private void Dispatch(object message) {
			// Handlers are copied first because a Register handler running here can append to the
			// very cached list being iterated.
			var handlers = LookupHandlersFor(message.GetType()).ToList();
			foreach(var handler in handlers) {
				SafelyExecute(handler, message);
			}
		}

		private IEnumerable<Handler> LookupHandlersFor(Type messageType) {
			IList<Handler> someHandlers;
			if(!this._cache.TryGetValue(messageType, out someHandlers)) {
				someHandlers = this.FindHandlersFor(messageType);
				this._cache[messageType] = someHandlers;
			}
			return someHandlers;
		}

		private IList<Handler> FindHandlersFor(Type messageType) {
			// A handler registered for Exception receives the ArgumentException that SafelyExecute
			// posts.
			return this._handlers.Where(handler => handler.Type.IsAssignableFrom(messageType)).ToList();
		}

		private static IEnumerable<KeyValuePair<string, object>> EnrichContext(object message) {
			yield return new KeyValuePair<string, object>("v1.backgroundthread.message", message.ToString());
		}

		private void SafelyExecute(Handler handler, object message) {
			try {
				handler.Execute(message);
			} catch(Exception ex) {
				// The exception goes back through the queue, so exception handlers run later on
				// this thread.
				this.Post(ex);
			}
		}

		private void InlineDispatch(object message) {
			var messageType = message.GetType();
			// The cache is bypassed, and failures are swallowed because a closed queue cannot
			// accept the exception.
			for(int i = 0, count = this._handlers.Count; i < count; i++) {
				var handler = this._handlers[i];
				if(handler.Type.IsAssignableFrom(messageType)) {
					BlithelyExecute(handler, message);
				}
			}
		}

		private static void BlithelyExecute(Handler handler, object message) {
			try {
				handler.Execute(message);
			} catch(Exception) {
			}
		}

		private void Register(Handler handler) {
			this._handlers.Add(handler);
			this.UpdateCache(handler);
		}

		private void UpdateCache(Handler handler) {
			var targetType = handler.Type;
			foreach(var pair in this._cache) {
				// Keeps existing cache entries in step with a new registration, so no entry has to
				// be thrown away.
				if(targetType.IsAssignableFrom(pair.Key)) {
					pair.Value.Add(handler);
				}
			}
		}

		private interface Handler {
			Type Type { get; }
			void Execute(object message);
		}

		private class Handler<M> : Handler {
			private readonly Action<M> _action;

			public Handler(Action<M> action) {
				this._action = action;
			}

			public Type Type {
				get {
					return typeof(M);
				}
			}

			public void Execute(object message) {
				using(Tracing.StartBackgroundActivity(this._action.Method.DeclaringType.FullName + "." + this._action.Method.Name, BackgroundThread.EnrichContext(message))) {
					this._action((M)message);
				}
			}
		}

		private class _Signal {
			public object Message;
		}

		public class ClosingMessage {
		}
		public class ClosedMessage {
		}
	}
}
