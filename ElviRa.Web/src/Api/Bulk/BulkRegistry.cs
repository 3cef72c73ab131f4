/*
 * Configures StructureMap for the bulk API. The Rank updater is registered as an
 * IBulkAttributeTypeUpdater named by the Rank enum's string form. The command-completed handler is
 * scoped per HTTP request, or per thread outside one, and its hub dependency is built by the
 * SignalR client factory each time an instance is created.
 */
using System;
using System.Web;
using StructureMap;
using ElviRa.AssetRepository;
using ElviRa.AssetRepository.Bulk;
using ElviRa.AssetRepository.Bulk.Updaters;
using ElviRa.Web.Api.Bulk.Handlers;
using ElviRa.Web.Infrastructure.Messaging.SignalR;

namespace ElviRa.Web.Api.Bulk
{
    public class BulkRegistry : Registry
    {
        public BulkRegistry() 
        {
            // Asset Type updaters
            For<IBulkAttributeTypeUpdater>()
                .Use<RankAttributeTypeUpdater>()
                    .Named(AttributeType.Rank.ToString());

            // SubScription Handler that sends information to the signalHub
            For<HandleAssetRepositoryCommandCompleted>()
                .HybridHttpOrThreadLocalScoped()
                .Use<HandleAssetRepositoryCommandCompleted>()
                .Ctor<IAssetApiHub>().Is(x => SignalRClientFactory.GetClient<IAssetApiHub>());
                
        }
    }
}
