// Stand-in for the Owin package, which no registry serves: the application-builder contract that
// the web application's SignalR Startup is given.
using System;
using System.Collections.Generic;

namespace Owin
{
	public interface IAppBuilder
	{
		IDictionary<string, object> Properties { get; }
		IAppBuilder Use(object middleware, params object[] args);
		object Build(Type returnType);
		IAppBuilder New();
	}
}
