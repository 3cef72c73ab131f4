using System;
using System.Reflection;
using Microsoft.AspNet.SignalR.Infrastructure;
using Newtonsoft.Json.Serialization;

namespace ElviRa.Web.Infrastructure.Messaging.SignalR
{
    /// <summary>
    /// SignalR's own types are serialized with default names, because its protocol expects them.
    /// All other types use camelCase. This is needed because the serializer is set globally.
    /// </summary>
    public class SignalRContractResolver : IContractResolver
    {
        //This resolver will make sure SignalR works when we attach something like /indented
        //since we are setting this globally - we can't use the default one for our stuff since it is all expecting camelCase
        private readonly Assembly assembly;
        private readonly IContractResolver camelCaseContractResolver;
        private readonly IContractResolver defaultContractSerializer;

        public SignalRContractResolver()
        {
            defaultContractSerializer = new DefaultContractResolver();
            camelCaseContractResolver = new CamelCasePropertyNamesContractResolver();
            assembly = typeof(Connection).Assembly;
        }

        public JsonContract ResolveContract(Type type)
        {
            // Types are matched by assembly, so every type in the SignalR core assembly gets
            // default naming.
            if (type.Assembly.Equals(assembly))
            {
                return defaultContractSerializer.ResolveContract(type);
            }

            return camelCaseContractResolver.ResolveContract(type);
        }
    }
}
