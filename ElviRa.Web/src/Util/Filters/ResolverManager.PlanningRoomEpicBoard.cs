/*
 * Maps resolver names to the objects that supply each filter value for the team-room dependency
 * board's epic filters and the planning room's epic board and roadmapping views. Most methods wrap
 * a profile-backed or config-backed resolver in Inject, keyed by the same path string that its
 * ResolverName attribute registers. Room-level values such as scope and context come from the
 * IRoom resolved through the service locator. Cascade resolvers combine a panel-derived creator
 * with a room-level or fixed fallback. The "_Unassigned" resolvers first build and read their
 * parent filter, and derive their own default from that value through IsUnassignedValueExist.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Util.Filters {
  internal static partial class ResolverManager {
    internal static partial class TeamRoom {
      internal static partial class DependencyBoard {
        internal static partial class Epic {
          internal static partial class Filter {
            /// <summary>
            /// The string in ResolverName and the Configuration Name are the same path in every
            /// method here, so a rename has to change both together.
            /// </summary>
            [ResolverName("TeamRoom/DependencyBoard/Epic/Filter/Status")]
            internal static IFilterResolver Status(IFilterMeta filterMeta) {
              return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "TeamRoom/DependencyBoard/Epic/Filter/Status" }));
            }

            [ResolverName("TeamRoom/DependencyBoard/Epic/Filter/TargetTeam")]
            internal static IFilterResolver TargetTeam(IFilterMeta filterMeta) {
              return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "TeamRoom/DependencyBoard/Epic/Filter/TargetTeam" }));
            }

            [ResolverName("TeamRoom/DependencyBoard/Epic/Filter/Team")]
            internal static IFilterResolver Team(IFilterMeta filterMeta) {
              return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "TeamRoom/DependencyBoard/Epic/Filter/Team" }));
            }

            [ResolverName("TeamRoom/DependencyBoard/Epic/Filter/EffectiveAssetState")]
            internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
              return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "TeamRoom/DependencyBoard/Epic/Filter/EffectiveAssetState" }));
            }
            [ResolverName("TeamRoom/DependencyBoard/Epic/Filter/Theme")]
            internal static IFilterResolver Theme(IFilterMeta filterMeta) {
              return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "TeamRoom/DependencyBoard/Epic/Filter/Theme" }));
            }

            /// <summary>
            /// Builds a second resolver, Theme, only to read its value; the default is computed
            /// when this resolver is created, so later changes to Theme do not update it.
            /// </summary>
            [ResolverName("TeamRoom/DependencyBoard/Epic/Filter/Theme_Unassigned")]
            internal static IFilterResolver ThemeUnassigned(IFilterMeta filterMeta) {
              string currentValue = Theme(filterMeta).LoadCurrentValue();
              // The parent's current value and the literal "0" both go to IsUnassignedValueExist,
              // and its result becomes this resolver's default.
              return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "TeamRoom/DependencyBoard/Epic/Filter/Theme_Unassigned", DefaultValue = IsUnassignedValueExist(currentValue, "0") }));
            }

            [ResolverName("TeamRoom/DependencyBoard/Epic/Filter/IncludeClosed")]
            internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
              // Defaults are strings, so boolean filters store "false" or "true" as text.
              return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "TeamRoom/DependencyBoard/Epic/Filter/IncludeClosed", DefaultValue = "false" }));
            }
          }
          /// <summary>
          /// Holds the board's extra settings; Priority follows the same profile pattern, with no
          /// default set.
          /// </summary>
          internal static class More {
            [ResolverName("TeamRoom/DependencyBoard/Epic/More/Priority")]
            internal static IFilterResolver Priority(IFilterMeta filterMeta) {
              return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "TeamRoom/DependencyBoard/Epic/More/Priority" }));
            }
          }

        }
      }
    }

    internal static partial class PlanningRoom {
      /// <summary>
      /// Also the second creator in the EpicBoard Owner cascade below.
      /// </summary>
      [ResolverName("PlanningRoom/SelectedParticipant")]
      internal static IFilterResolver SelectedParticipant(IFilterMeta filterMeta) {
        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "PlanningRoom/SelectedParticipant" }));
      }

      /// <summary>
      /// Carries no ResolverName attribute and is not passed through Inject. It serves below as the
      /// last creator in both the EpicBoard and Roadmapping Scope cascades.
      /// </summary>
      internal static IFilterResolver Scope(IFilterMeta filterMeta) {
        // The room is looked up on every call, so the resolver holds the scope token of the room
        // current at that moment.
        var room = ServiceLocator.Locator.Resolve<IRoom>();
        return new ReadOnlyValueResolver("PlanningRoom/Scope", room.ScopeContext.Token);
      }

      [ResolverName("PlanningRoom/Context")]
      public static IFilterResolver Context(IFilterMeta filterMeta) {
        var room = ServiceLocator.Locator.Resolve<IRoom>();
        return new ReadOnlyValueResolver("PlanningRoom/Context", room.OidToken);
      }

      [ResolverName("PlanningRoom/HeaderExpanded")]
      internal static IFilterResolver HeaderExpanded(IFilterMeta filterMeta) {
        // The header starts expanded, since the default here is the text "true".
        return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "PlanningRoom/HeaderExpanded", DefaultValue = "true" }));
      }

      internal static class EpicBoard {
        internal static IFilterResolver Scope(IFilterMeta filterMeta) {
          // Not registered by name. The panel's own scope creator is listed first and the whole
          // room's scope second.
          return Inject(new CascadeResolver(filterMeta, new CascadeResolver.Configuration() {
            Name = "PlanningRoom/EpicBoard/Scope",
            ResolverCreators = new global::System.Func<IFilterMeta, IFilterResolver>[] { PanelScope, PlanningRoom.Scope },
          }));
        }

        private static IFilterResolver PanelScope(IFilterMeta filterMeta) {
          // Unlike the other resolvers, this one is returned without Inject. The lambda runs the
          // lookups inside the FilterPanelResolver.
          return new FilterPanelResolver(new FilterPanelResolver.Configuration() {
            Name = "PlanningRoom/EpicBoard/PanelScope"
          }, () => {
            var planningRoomService = ServiceLocator.Locator.Resolve<IPlanningRoomService>();
            var room = ServiceLocator.Locator.Resolve<IRoom>();
            var scopeContextResolver = ServiceLocator.Locator.Resolve<Config.IScopeContextResolver>();
            // filterMeta.Context must hold a panel GUID; Guid.Parse throws FormatException on any
            // other text, including an empty string.
            var panelPerspective = planningRoomService.PanelPerspective(room.OidToken, global::System.Guid.Parse(filterMeta.Context));

            // The panel is fetched by the same room token and GUID as the perspective. Its config
            // flag tells the scope query whether to stay on one level.
            var isSingleLevel = planningRoomService.GetPanel(room.OidToken, global::System.Guid.Parse(filterMeta.Context)).PanelConfig.isSingleLevel;
            // The matching assets are turned into an oid collection, and that collection's token
            // is the resolved value.
            return scopeContextResolver.QueryScopeContextAssets(panelPerspective, isSingleLevel).AsOidCollection().Token;
          });
        }

        private static IFilterResolver PanelEpicCategory(IFilterMeta filterMeta) {
          // Reads the epic type that the panel's own config stores in its FilterBag, and serves as
          // the fallback for the Category cascade.
          return new PanelResolver(() => {
            var room = ServiceLocator.Locator.Resolve<IRoom>();
            var panel = ServiceLocator.Locator.Resolve<IPlanningRoomService>().GetPanel(room.OidToken, global::System.Guid.Parse(filterMeta.Context));
            string value;
            // When the bag has no "EpicType" entry, the function yields null instead of throwing.
            if (!panel.PanelConfig.FilterBag.TryGetValue("EpicType", out value)) return null;
            return value;
          }, new PanelResolver.Configuration() {
            Name = "PlanningRoom/EpicBoard/PanelEpicCategory", MimicChanged = true,
            FilterKey = "EpicType"
          });
        }

        /// <summary>
        /// Uses ProfileValueResolver, not the Pending variant, and does not pass filterMeta. Its
        /// default is "true".
        /// </summary>
        internal static class Default {
          [ResolverName("PlanningRoom/EpicBoard/Default/AssetState")]
          internal static IFilterResolver AssetState(IFilterMeta filterMeta) {
            return Inject(new ProfileValueResolver(new ProfileValueResolver.Configuration() { Name = "PlanningRoom/EpicBoard/Default/AssetState", DefaultValue = "true" }));
          }
        }

        internal static class Filter {
          private static IFilterResolver UserEpic(IFilterMeta filterMeta) {
            // Reads key "Epic" under the "PlanningRoom/EpicBoard/Filter" group, with "-" as its
            // default.
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "Epic", "-", true));
          }

          private static IFilterResolver DefaultEpic(IFilterMeta filterMeta) {
            // Carries the same name as the cascade it backs and always yields "-".
            return new ReadOnlyValueResolver("PlanningRoom/EpicBoard/Filter/Epic", "-");
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/Epic")]
          internal static IFilterResolver Epic(IFilterMeta filterMeta) {
            // Tries the user's config value first; DefaultEpic is the second creator, with the
            // fixed "-".
            return Inject(new CascadeResolver(filterMeta, new CascadeResolver.Configuration() {
              Name = "PlanningRoom/EpicBoard/Filter/Epic",
              ResolverCreators = new global::System.Func<IFilterMeta, IFilterResolver>[] { UserEpic, DefaultEpic },
            }));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/Epic_Unassigned")]
          internal static IFilterResolver EpicUnassigned(IFilterMeta filterMeta) {
            // Uses Oid.Null.Token as the second argument instead of "0", since epic values are oid
            // tokens.
            string currentValue = Epic(filterMeta).LoadCurrentValue();
            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "PlanningRoom/EpicBoard/Filter/Epic_Unassigned", DefaultValue = IsUnassignedValueExist(currentValue, Oid.Null.Token) }));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/EpicRoot")]
          internal static IFilterResolver EpicRoot(IFilterMeta filterMeta) {
            // Has no cascade, unlike Epic, so the config default "-" is all this resolver falls
            // back to.
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "EpicRoot", "-", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/EpicRoot_Unassigned")]
          internal static IFilterResolver EpicRootUnassigned(IFilterMeta filterMeta) {
            // Builds a fresh EpicRoot resolver to read its current value before setting this
            // default.
            string currentValue = EpicRoot(filterMeta).LoadCurrentValue();
            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "PlanningRoom/EpicBoard/Filter/EpicRoot_Unassigned", DefaultValue = IsUnassignedValueExist(currentValue, Oid.Null.Token) }));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/Owner")]
          internal static IFilterResolver Owner(IFilterMeta filterMeta) {
            // Lists the panel's stored owner first and the planning room's selected participant
            // second.
            return Inject(new CascadeResolver(filterMeta, new CascadeResolver.Configuration() {
              Name = "PlanningRoom/EpicBoard/Filter/Owner",
              ResolverCreators = new global::System.Func<IFilterMeta, IFilterResolver>[] {
                PanelOwner,
                PlanningRoom.SelectedParticipant
              },
            }));
          }

          private static IFilterResolver PanelOwner(IFilterMeta filterMeta) {
            // Stores the owner under key "Owner" in the shared EpicBoard filter group.
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "Owner", "-", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/Owner_Unassigned")]
          internal static IFilterResolver OwnerUnassigned(IFilterMeta filterMeta) {
            // The Owner value read here comes through the whole cascade, not only the panel's
            // stored value.
            string currentValue = Owner(filterMeta).LoadCurrentValue();
            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "PlanningRoom/EpicBoard/Filter/Owner_Unassigned", DefaultValue = IsUnassignedValueExist(currentValue, "0") }));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/StrategicTheme")]
          public static IFilterResolver StrategicTheme(IFilterMeta filterMeta) {
            // Multi-value filters in this class use "-" as their config default; boolean ones use
            // "false".
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "StrategicTheme", "-", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/StrategicTheme_Unassigned")]
          internal static IFilterResolver StrategicThemeUnassigned(IFilterMeta filterMeta) {
            // Pairs with the StrategicTheme resolver above and uses "0", like Owner and Theme.
            string currentValue = StrategicTheme(filterMeta).LoadCurrentValue();
            return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration() { Name = "PlanningRoom/EpicBoard/Filter/StrategicTheme_Unassigned", DefaultValue = IsUnassignedValueExist(currentValue, "0") }));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/EffectiveAssetState")]
          internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
            // This EffectiveAssetState keeps its value in the EpicBoard config group. The TeamRoom
            // method of the same name keeps its value in the profile.
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "EffectiveAssetState", "-", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/ThresholdExceeded")]
          public static IFilterResolver ThresholdExceeded(IFilterMeta filterMeta) {
            // A boolean flag stored as text, defaulting to "false".
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "ThresholdExceeded", "false", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/TrackedOnly")]
          internal static IFilterResolver TrackedOnly(IFilterMeta filterMeta) {
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "TrackedOnly", "false", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/Category")]
          public static IFilterResolver Category(IFilterMeta filterMeta) {
            // Tries the user's stored category first and the panel's EpicType second, so a user
            // choice comes before the panel's setting.
            return Inject(new CascadeResolver(filterMeta, new CascadeResolver.Configuration() {
              Name = "PlanningRoom/EpicBoard/Filter/Category",
              ResolverCreators = new global::System.Func<IFilterMeta, IFilterResolver>[] {
                UserCategory,
                PanelEpicCategory
              },
            }));
          }

          private static IFilterResolver UserCategory(IFilterMeta filterMeta) {
            // Config key "Category" is separate from the panel FilterBag key "EpicType" that
            // PanelEpicCategory reads.
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "Category", "-", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/Team")]
          public static IFilterResolver Team(IFilterMeta filterMeta) {
            // Team and TargetTeam are separate keys in the same group, each with "-" as its
            // default.
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "Team", "-", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/TargetTeam")]
          public static IFilterResolver TargetTeam(IFilterMeta filterMeta) {
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "TargetTeam", "-", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/ShowBlocked")]
          internal static IFilterResolver ShowBlocked(IFilterMeta filterMeta) {
            // ShowBlocked and ShowClosed both default to "false".
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "ShowBlocked", "false", true));
          }

          [ResolverName("PlanningRoom/EpicBoard/Filter/ShowClosed")]
          internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Filter", "ShowClosed", "false", true));
          }
        }

        internal static class Resize {
          /// <summary>
          /// Keeps collapse state in its own "PlanningRoom/EpicBoard/Resize" group, apart from the
          /// filters, with "-" as the default.
          /// </summary>
          [ResolverName("PlanningRoom/EpicBoard/Resize/CollapsedColumns")]
          internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta) {
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Resize", "CollapsedColumns", "-", true));
          }
          [ResolverName("PlanningRoom/EpicBoard/Resize/CollapsedRows")]
          internal static IFilterResolver CollapsedRows(IFilterMeta filterMeta) {
            return Inject(new PendingConfigValueResolver(filterMeta, "PlanningRoom/EpicBoard/Resize", "CollapsedRows", "-", true));
          }
        }
      }

      internal static partial class Roadmapping {
        internal static IFilterResolver Scope(IFilterMeta filterMeta) {
          // Mirrors the EpicBoard Scope cascade under its own name: the panel's scope comes first,
          // then the room's scope.
          return Inject(new CascadeResolver(filterMeta, new CascadeResolver.Configuration() {
            Name = "PlanningRoom/Roadmapping/Scope",
            ResolverCreators = new global::System.Func<IFilterMeta, IFilterResolver>[] { PanelScope, PlanningRoom.Scope },
          }));
        }

        private static IFilterResolver PanelScope(IFilterMeta filterMeta) {
          // Like the EpicBoard PanelScope, this needs a panel GUID in filterMeta.Context.
          return new FilterPanelResolver(new FilterPanelResolver.Configuration() {
            Name = "PlanningRoom/Roadmapping/PanelScope"
          }, () => {
            var planningRoomService = ServiceLocator.Locator.Resolve<IPlanningRoomService>();
            var room = ServiceLocator.Locator.Resolve<IRoom>();
            var scopeContextResolver = ServiceLocator.Locator.Resolve<Config.IScopeContextResolver>();
            var panelPerspective = planningRoomService.PanelPerspective(room.OidToken, global::System.Guid.Parse(filterMeta.Context));

            // Always passes false for the single-level flag instead of reading it from the panel's
            // config.
            return scopeContextResolver.QueryScopeContextAssets(panelPerspective, false).AsOidCollection().Token;
          });
        }
      }
    }
  }
}
