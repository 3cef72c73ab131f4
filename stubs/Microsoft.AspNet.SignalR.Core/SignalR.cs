// Stand-in for Microsoft.AspNet.SignalR.Core, which no registry restores: written from the web
// application's hubs (BulkApiHub, AssetUpdatesHub, SignalRClientFactory.SignalRHub), the callers of
// GlobalHost and its SignalR Startup. Connections and groups live in the ConnectionManager; a typed
// client (Clients.Client(id), Clients.Group(name)) is a proxy whose method calls become ClientMessages
// queued on each target connection, to be read by a transport (Connection.TryDequeue). HubDispatcher
// creates a hub for a connection and invokes a hub method by name, checking [Authorize*] attributes.
// The HTTP transports that browsers connect through are not part of this stand-in: RunSignalR answers
// 501 for them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;

namespace Microsoft.AspNet.SignalR
{
	public interface IDependencyResolver
	{
		object GetService(Type serviceType);
		void Register(Type serviceType, Func<object> activator);
	}

	public class DefaultDependencyResolver : IDependencyResolver
	{
		private readonly ConcurrentDictionary<Type, Func<object>> _activators = new ConcurrentDictionary<Type, Func<object>>();

		public object GetService(Type serviceType) => _activators.TryGetValue(serviceType, out var activator) ? activator() : null;

		public void Register(Type serviceType, Func<object> activator) => _activators[serviceType] = activator;
	}

	public static class GlobalHost
	{
		public static IDependencyResolver DependencyResolver { get; set; } = new DefaultDependencyResolver();
		/// <summary>
		/// This manager is fixed when GlobalHost is first used. In SignalR it is resolved from
		/// DependencyResolver on each read, but here assigning a new resolver does not change it.
		/// HubDispatcher also casts it to the concrete ConnectionManager.
		/// </summary>
		public static IConnectionManager ConnectionManager { get; } = new ConnectionManager();
	}

	public class HubConfiguration
	{
		public bool EnableDetailedErrors { get; set; }
		public bool EnableJavaScriptProxies { get; set; } = true;
		public IDependencyResolver Resolver { get; set; } = GlobalHost.DependencyResolver;
	}

	public interface IGroupManager
	{
		Task Add(string connectionId, string groupName);
		Task Remove(string connectionId, string groupName);
	}

	public interface IHubContext<T> where T : class
	{
		IHubConnectionContext<T> Clients { get; }
		IGroupManager Groups { get; }
	}

	public interface IConnectionManager
	{
		IHubContext<T> GetHubContext<THub, T>() where THub : IHub where T : class;
	}

	public abstract class Hub : IHub
	{
		public HubCallerContext Context { get; set; }
		public IHubCallerConnectionContext<dynamic> Clients { get; set; }
		public IGroupManager Groups { get; set; }

		public virtual Task OnConnected() => Task.FromResult(0);
		public virtual Task OnDisconnected(bool stopCalled) => Task.FromResult(0);
		public virtual Task OnReconnected() => Task.FromResult(0);
		public void Dispose() { }
	}

	public abstract class Hub<T> : Hub where T : class
	{
		public new IHubCallerConnectionContext<T> Clients { get; set; }
	}

	/// <summary>Allows a hub method call only for a user that UserAuthorized accepts (by default: authenticated).</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
	public class AuthorizeAttribute : Attribute
	{
		public bool AuthorizeHubMethodInvocation(HubCallerContext context) => UserAuthorized(context.User);

		/// <summary>
		/// Only authentication is checked. SignalR's attribute also matches its Users and Roles
		/// properties and is consulted when a hub connection is made. This stub has no such
		/// properties and is checked only when HubDispatcher invokes a hub method.
		/// </summary>
		protected virtual bool UserAuthorized(IPrincipal user) => user?.Identity != null && user.Identity.IsAuthenticated;
	}
}

namespace Microsoft.AspNet.SignalR.Hubs
{
	public interface IHub : IDisposable
	{
		HubCallerContext Context { get; set; }
		IGroupManager Groups { get; set; }
		Task OnConnected();
		Task OnDisconnected(bool stopCalled);
		Task OnReconnected();
	}

	public class HubCallerContext
	{
		public HubCallerContext(string connectionId, IPrincipal user)
		{
			ConnectionId = connectionId;
			User = user;
		}

		public string ConnectionId { get; }
		public IPrincipal User { get; }
	}

	public interface IHubConnectionContext<T>
	{
		T All { get; }
		T Client(string connectionId);
		T Group(string groupName, params string[] excludeConnectionIds);
	}

	/// <summary>
	/// Only All, Client, Group and Caller are offered. SignalR's contexts also have AllExcept,
	/// Clients, Groups, User, Users, Others, OthersInGroup and OthersInGroups, which this stub
	/// lacks.
	/// </summary>
	public interface IHubCallerConnectionContext<T> : IHubConnectionContext<T>
	{
		T Caller { get; }
	}

	/// <summary>A call that a hub made on its clients.</summary>
	public class ClientMessage
	{
		public string Hub { get; set; }
		public string Method { get; set; }
		public object[] Args { get; set; }
	}

	internal class HubConnectionContext<T> : IHubCallerConnectionContext<T> where T : class
	{
		private readonly ConnectionManager _manager;
		private readonly string _hubName;
		private readonly string _callerId;

		public HubConnectionContext(ConnectionManager manager, string hubName, string callerId)
		{
			_manager = manager;
			_hubName = hubName;
			_callerId = callerId;
		}

		public T All => Proxy(() => _manager.AllConnections());
		public T Caller => Client(_callerId);
		public T Client(string connectionId) => Proxy(() => _manager.Find(connectionId));
		public T Group(string groupName, params string[] excludeConnectionIds) => Proxy(() => _manager.GroupMembers(_hubName, groupName).Where(c => !excludeConnectionIds.Contains(c.ConnectionId)));

		private T Proxy(Func<IEnumerable<Connection>> targets)
		{
			var send = (Action<string, object[]>)((method, args) =>
			{
				foreach (var connection in targets())
					connection.Enqueue(new ClientMessage { Hub = _hubName, Method = method, Args = args });
			});
			if (typeof(T) == typeof(object))
				return (T)(object)new DynamicClientProxy(send);
			return (T)new ClientProxy(typeof(T), send).GetTransparentProxy();
		}
	}

	internal class ClientProxy : RealProxy
	{
		private readonly Action<string, object[]> _send;

		public ClientProxy(Type clientInterface, Action<string, object[]> send) : base(clientInterface)
		{
			_send = send;
		}

		public override IMessage Invoke(IMessage msg)
		{
			var call = (IMethodCallMessage)msg;
			_send(call.MethodName, call.Args);
			var returnType = ((MethodInfo)call.MethodBase).ReturnType;
			var result = typeof(Task).IsAssignableFrom(returnType) ? Task.FromResult(0)
				: returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
			return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
		}
	}

	internal class DynamicClientProxy : System.Dynamic.DynamicObject
	{
		private readonly Action<string, object[]> _send;

		public DynamicClientProxy(Action<string, object[]> send)
		{
			_send = send;
		}

		public override bool TryInvokeMember(System.Dynamic.InvokeMemberBinder binder, object[] args, out object result)
		{
			_send(binder.Name, args);
			result = Task.FromResult(0);
			return true;
		}
	}

	/// <summary>Runs the hub side of a connection: connect, method calls, reconnect, disconnect.</summary>
	public class HubDispatcher
	{
		private readonly ConnectionManager _manager;

		public HubDispatcher(HubConfiguration configuration)
		{
			Configuration = configuration;
			_manager = (ConnectionManager)GlobalHost.ConnectionManager;
		}

		public HubConfiguration Configuration { get; }

		public Task Connect(Type hubType, string connectionId, IPrincipal user)
		{
			_manager.Register(connectionId, user);
			return Create(hubType, connectionId).OnConnected();
		}

		public Task Reconnect(Type hubType, string connectionId) => Create(hubType, connectionId).OnReconnected();

		public Task Disconnect(Type hubType, string connectionId, bool stopCalled)
		{
			var task = Create(hubType, connectionId).OnDisconnected(stopCalled);
			_manager.Unregister(connectionId);
			return task;
		}

		public object Invoke(Type hubType, string connectionId, string methodName, object[] args)
		{
			var hub = Create(hubType, connectionId);
			var method = hubType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.DeclaringType != typeof(Hub) && string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == args.Length)
				?? throw new InvalidOperationException($"'{methodName}' method could not be resolved on hub '{hubType.Name}'.");
			var authorizers = method.GetCustomAttributes<AuthorizeAttribute>(true).Concat(hubType.GetCustomAttributes<AuthorizeAttribute>(true));
			if (authorizers.Any(a => !a.AuthorizeHubMethodInvocation(hub.Context)))
				throw new UnauthorizedAccessException($"Caller is not authorized to invoke the {methodName} method on {hubType.Name}.");
			return method.Invoke(hub, args);
		}

		private IHub Create(Type hubType, string connectionId)
		{
			var hub = (IHub)(Configuration.Resolver.GetService(hubType) ?? Activator.CreateInstance(hubType));
			var connection = _manager.Find(connectionId).FirstOrDefault();
			hub.Context = new HubCallerContext(connectionId, connection?.User);
			// Group keys and the Hub name on queued messages come from the class name. SignalR
			// would use the name given by a HubName attribute on the hub, which this stub does not
			// read.
			hub.Groups = _manager.Groups(hubType.Name);
			var clientsType = typeof(HubConnectionContext<>).MakeGenericType(ClientType(hubType));
			var clients = Activator.CreateInstance(clientsType, _manager, hubType.Name, connectionId);
			for (var t = hubType; t != null; t = t.BaseType)
				t.GetProperty("Clients", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)?.SetValue(hub, t == typeof(Hub) ? new HubConnectionContext<object>(_manager, hubType.Name, connectionId) : clients);
			return hub;
		}

		private static Type ClientType(Type hubType)
		{
			for (var t = hubType; t != null; t = t.BaseType)
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Hub<>))
					return t.GetGenericArguments()[0];
			return typeof(object);
		}
	}
}

namespace Microsoft.AspNet.SignalR.Infrastructure
{
	/// <summary>One client connection: its user and the client calls queued for it.</summary>
	public class Connection
	{
		private readonly ConcurrentQueue<ClientMessage> _messages = new ConcurrentQueue<ClientMessage>();

		public Connection(string connectionId, IPrincipal user)
		{
			ConnectionId = connectionId;
			User = user;
		}

		public string ConnectionId { get; }
		public IPrincipal User { get; }

		public void Enqueue(ClientMessage message) => _messages.Enqueue(message);
		public bool TryDequeue(out ClientMessage message) => _messages.TryDequeue(out message);
	}

	public class ConnectionManager : IConnectionManager
	{
		private readonly ConcurrentDictionary<string, Connection> _connections = new ConcurrentDictionary<string, Connection>();
		private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, byte>> _groups = new ConcurrentDictionary<string, ConcurrentDictionary<string, byte>>();

		public IHubContext<T> GetHubContext<THub, T>() where THub : IHub where T : class
			=> new HubContext<T>(new HubConnectionContext<T>(this, typeof(THub).Name, null), Groups(typeof(THub).Name));

		public Connection Register(string connectionId, IPrincipal user) => _connections.GetOrAdd(connectionId, id => new Connection(id, user));

		public void Unregister(string connectionId)
		{
			_connections.TryRemove(connectionId, out _);
			foreach (var group in _groups.Values)
				group.TryRemove(connectionId, out _);
		}

		internal IEnumerable<Connection> AllConnections() => _connections.Values;

		internal IEnumerable<Connection> Find(string connectionId)
			=> connectionId != null && _connections.TryGetValue(connectionId, out var connection) ? new[] { connection } : Enumerable.Empty<Connection>();

		internal IEnumerable<Connection> GroupMembers(string hubName, string groupName)
			=> _groups.TryGetValue(hubName + "." + groupName, out var members) ? members.Keys.SelectMany(Find) : Enumerable.Empty<Connection>();

		internal IGroupManager Groups(string hubName) => new GroupManager(this, hubName);

		private class GroupManager : IGroupManager
		{
			private readonly ConnectionManager _manager;
			private readonly string _hubName;

			public GroupManager(ConnectionManager manager, string hubName)
			{
				_manager = manager;
				_hubName = hubName;
			}

			public Task Add(string connectionId, string groupName)
			{
				_manager._groups.GetOrAdd(_hubName + "." + groupName, _ => new ConcurrentDictionary<string, byte>())[connectionId] = 0;
				return Task.FromResult(0);
			}

			public Task Remove(string connectionId, string groupName)
			{
				if (_manager._groups.TryGetValue(_hubName + "." + groupName, out var members))
					members.TryRemove(connectionId, out _);
				return Task.FromResult(0);
			}
		}

		private class HubContext<T> : IHubContext<T> where T : class
		{
			public HubContext(IHubConnectionContext<T> clients, IGroupManager groups)
			{
				Clients = clients;
				Groups = groups;
			}

			public IHubConnectionContext<T> Clients { get; }
			public IGroupManager Groups { get; }
		}
	}
}

namespace Owin
{
	using AppFunc = Func<IDictionary<string, object>, Task>;

	public static class OwinExtensions
	{
		public static IAppBuilder RunSignalR(this IAppBuilder builder, HubConfiguration configuration)
		{
			// The dispatcher is only stored in the builder's properties, under a key used by this
			// stub. SignalR's RunSignalR instead places its dispatcher in the OWIN pipeline to
			// serve client requests.
			builder.Properties["signalr.HubDispatcher"] = new HubDispatcher(configuration);
			Func<AppFunc, AppFunc> transport = next => env =>
			{
				// No HTTP transport (negotiate/connect/poll/send) is part of this stand-in.
				env["owin.ResponseStatusCode"] = 501;
				return Task.FromResult(0);
			};
			return builder.Use(transport);
		}
	}
}
