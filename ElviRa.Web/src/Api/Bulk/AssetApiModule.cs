/*
 * Subscribes handlers to repository completion events as a side effect of construction.
 * Per-command completions go to HandleAssetRepositoryCommandCompleted and job completions go to
 * HandleAssetRepositoryJobCommandCompleted, so the module must be constructed for these events to
 * reach them.
 */
using System;
using ElviRa.AssetRepository;
using ElviRa.AssetRepository.Bulk.Updaters;
using ElviRa.AssetRepository.Events;
using ElviRa.Infrastructure;
using ElviRa.Infrastructure.Composition;
using ElviRa.Infrastructure.Messaging;
using ElviRa.Utility;
using ElviRa.Web.Api.Bulk.Handlers;

namespace ElviRa.Web.Api.Bulk {
    public class AssetApiModule : IModule {
        public AssetApiModule(ISubscribeToInternalMessages messenger) {
            messenger.Subscribe<AssetRepositoryCommandCompleted>(typeof(HandleAssetRepositoryCommandCompleted));
            messenger.Subscribe<AssetRepositoryJobCommandCompleted>(typeof(HandleAssetRepositoryJobCommandCompleted));
        }
    }
}
