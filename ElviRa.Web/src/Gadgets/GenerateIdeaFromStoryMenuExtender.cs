/*
 * Adds a "Generate Idea" action to an asset's menu only when every gate passes. The asset must be
 * a Story whose Oid has no moment, the ideas feature must be enabled, the story must not be
 * Inactive, and the current member must be allowed to create ideas. The action points at the
 * GenerateIdea controller's Index with the story's token, and it is enabled only when the asset is
 * not read-only. NeededAttributes requests the read-only and AssetState attributes these checks
 * read.
 */
using ElviRa.Domain.Ideas;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Gadgets {
	internal class GenerateIdeaFromStoryMenuExtender : IMenuExtender {
		public void PrependMenu(IActionAggregator actionAggregator, Asset asset, IScriptSite scriptSite) {
		}

		public void ExtendMenu(IActionAggregator actionAggregator, Asset asset, IScriptSite scriptSite) {
			// The type check comes first, so assets of other types return before any service is
			// resolved.
			if(!AssetIsStory(asset)) {
				return;
			}

			if(StoryIsConvertedToIdea(asset)) {
				return;
			}
			if(!IsIdeaFeatureEnabled()) {
				return;
			}
			if(StoryIsDone(asset)) {
				return;
			}

			if(!UserCanGenerateIdea()) {
				return;
			}

			// The asset's Oid token becomes the id route value.
			var url = Locator.Resolve<IUrlHelper>().Action("Index", "GenerateIdea", new { id = asset.Oid.Token });

			actionAggregator.AddAction(new EditAssetAction(Global.Loc.Resolve("Link'Generate Idea"), !Helper.IsAssetReadOnly(asset), false, url));
		}

		public AttributeSelection NeededAttributes(IAssetType assetType) {
			// AssetState is added only when the type defines it. StoryIsDone reads it by that
			// name.
			var selection = new AttributeSelection { assetType.ReadOnlyAttribute };
			IAttributeDefinition assetState;
			if(assetType.TryGetAttributeDefinition("AssetState", out assetState)) {
				selection.Add(assetState);
			}
			return selection;
		}

		private static bool AssetIsStory(Asset asset) {
			return asset.AssetType.Token == "Story";
		}

		private bool StoryIsConvertedToIdea(Asset asset) {
			return asset.Oid.HasMoment;
		}

		private static bool IsIdeaFeatureEnabled() {
			var config = Locator.Resolve<IdeasConfig>();
			return config.IsEnabled;
		}

		private static bool StoryIsDone(Asset asset) {
			return (WorkitemState)asset.GetAttributeValue("AssetState") == WorkitemState.Inactive;
		}

        private bool UserCanGenerateIdea()
        {
            var ideasService = Locator.Resolve<IIdeasService>();
            var currentMemberId = Locator.Resolve<ElviRa.Web.Config.IContextManager>().MemberContext;
            return ideasService.CanUserCreateIdea(currentMemberId.Token);
        }
	}
}
