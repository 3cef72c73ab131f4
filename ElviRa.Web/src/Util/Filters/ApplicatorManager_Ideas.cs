/*
 * Defines the filter applicators for the idea screens: idea lists, category lists, idea
 * relationships, per-asset idea lists and idea-user lists. Each static factory takes filterMeta
 * and asks ResolverManager for a value source and ModifierManager for a query change. It then
 * returns a new applicator joining the two. The theme assignment is the only entry that builds a
 * SwitchApplicator instead of a DefaultApplicator. Several names reuse one pairing, such as the
 * True resolver with the IsAppropriate Include modifier. No state is kept between calls.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    partial class ApplicatorManager
    {
        //Ideas/IdeaList
        [ApplicatorName("Ideas/IdeaList/Status")]
        internal static IFilterApplicator Ideas_IdeaList_Status(IFilterMeta filterMeta)
        {
            // The idea-list resolver feeds the Idea Status Include modifier; the BaseAssetIdeaList
            // Assign Status entry uses the same modifier with its own resolver.
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaList.Status(filterMeta),
                ModifierManager.Common.Idea.Status.Include());
        }

        [ApplicatorName("Ideas/IdeaList/Category")]
        internal static IFilterApplicator Ideas_IdeaList_Category(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaList.Category(filterMeta),
                ModifierManager.Common.Idea.Category.Include());
        }

        [ApplicatorName("Ideas/IdeaList/Category/Forum")]
        internal static IFilterApplicator Ideas_IdeaList_Category_Forum(IFilterMeta filterMeta)
        {
            // Shares the IdeaList Forum resolver with the Forum entry below but targets the
            // IdeaCategory Forum modifier instead of the Idea one, so one forum value is applied
            // to categories here and to ideas there.
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaList.Forum(filterMeta),
                ModifierManager.Common.IdeaCategory.Forum.Include());
        }

        [ApplicatorName("Ideas/IdeaList/Forum")]
        internal static IFilterApplicator Ideas_IdeaList_Forum(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaList.Forum(filterMeta),
                ModifierManager.Common.Idea.Forum.Include());
        }

        [ApplicatorName("Ideas/IdeaList/Forum/ExcludeReadOnly")]
        internal static IFilterApplicator Ideas_IdeaList_Forum_ExcludeReadOnly(IFilterMeta filterMeta)
        {
            // The value side is the Default True resolver rather than an idea-list one, and the
            // modifier comes from the Ideas area instead of Common.
            return new DefaultApplicator(
                ResolverManager.Default.True(filterMeta),
                ModifierManager.Ideas.IdeaList.Forum.ExcludeReadOnly());
        }

        [ApplicatorName("Ideas/IdeaList/IncludeAppropriate")]
        internal static IFilterApplicator Ideas_IdeaList_IncludeAppropriate(IFilterMeta filterMeta)
        {
            // Same pairing as the BaseAssetIdeaList Assign and IdeaUserIdeasList
            // IncludeAppropriate entries: the True resolver with the IsAppropriate Include
            // modifier.
            return new DefaultApplicator(
                ResolverManager.Default.True(filterMeta),
                ModifierManager.Common.Idea.IsAppropriate.Include());
        }

        [ApplicatorName("Ideas/IdeaList/ShowInappropriate")]
        internal static IFilterApplicator Ideas_IdeaList_ShowInappropriate(IFilterMeta filterMeta)
        {
            // Works on the same IsAppropriate field as IncludeAppropriate above, but passes
            // filterMeta to the CheckClosed modifier as well as to the resolver.
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaList.ShowInappropriate(filterMeta),
                ModifierManager.Common.Idea.IsAppropriate.CheckClosed(filterMeta));
        }

        //Ideas/CategoryList
        [ApplicatorName("Ideas/CategoryList/Forum")]
        internal static IFilterApplicator Ideas_CategoryList_Forum(IFilterMeta filterMeta)
        {
            // Takes the forum from the context asset, while the IdeaList forum entries use an
            // idea-list resolver.
            return new DefaultApplicator(
                ResolverManager.Default.Context.Asset(filterMeta),
                ModifierManager.Common.IdeaCategory.Forum.Include());
        }

        //Ideas/IdeaRelationships
        [ApplicatorName("Ideas/IdeaRelationships/IdeaStoriesList/Assign/Scope")]
        internal static IFilterApplicator Ideas_IdeaRelationships_IdeaStoriesList_Assign_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaRelationships.IdeaStoriesList.Assign.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("Ideas/IdeaRelationships/IdeaStoriesList/Assign/Theme")]
        internal static IFilterApplicator Ideas_IdeaRelationships_IdeaStoriesList_Assign_Theme(IFilterMeta filterMeta)
        {
            // Its first argument repeats the attribute string. It is followed by the theme
            // resolver, the Theme Include modifier, Oid.Null.Token and the Theme NotExists
            // modifier, in that order.
            return new SwitchApplicator(
                "Ideas/IdeaRelationships/IdeaStoriesList/Assign/Theme",
                ResolverManager.Ideas.IdeaRelationships.IdeaStoriesList.Assign.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(),
                Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists());
        }

        [ApplicatorName("Ideas/IdeaRelationships/IdeaStoriesList/Assign/ThemeDropdown/Scope")]
        internal static IFilterApplicator Ideas_IdeaRelationships_IdeaStoriesList_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta)
        {
            // Shares the assign Scope resolver with the stories Assign Scope entry but swaps in
            // the Scope ChildrenMeAndDown Include modifier.
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaRelationships.IdeaStoriesList.Assign.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        [ApplicatorName("Ideas/IdeaRelationships/IdeaEpicsList/Assign/Scope")]
        internal static IFilterApplicator Ideas_IdeaRelationships_IdeaEpicsList_Assign_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaRelationships.IdeaEpicsList.Assign.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("Ideas/IdeaRelationships/IdeaRequestsList/Assign/Scope")]
        internal static IFilterApplicator Ideas_IdeaRelationships_IdeaRequestsList_Assign_Scope(IFilterMeta filterMeta)
        {
            // The stories and epics scope entries use the Workitem Scope modifier; request
            // assignment uses the Request Scope modifier instead.
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaRelationships.IdeaRequestsList.Assign.Scope(filterMeta),
                ModifierManager.Common.Request.Scope.Include());
        }

        //Ideas/BaseAssetIdeaList
        [ApplicatorName("Ideas/BaseAssetIdeaList/AssetContext")]
        internal static IFilterApplicator Ideas_BaseAssetIdeaList_AssetContext(IFilterMeta filterMeta)
        {
            // Includes idea IDs from the asset-context resolver, while the Assign Exclude entry
            // below removes IDs taken from a different, assign-side resolver.
            return new DefaultApplicator(
                ResolverManager.Ideas.BaseAssetIdeaList.AssetContext(filterMeta),
                ModifierManager.Common.Idea.ID.Include());
        }

        [ApplicatorName("Ideas/BaseAssetIdeaList/Assign/IncludeAppropriate")]
        internal static IFilterApplicator Ideas_BaseAssetIdeaList_Assign_IncludeAppropriate(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.True(filterMeta),
                ModifierManager.Common.Idea.IsAppropriate.Include());
        }

        [ApplicatorName("Ideas/BaseAssetIdeaList/Assign/Exclude/AssetContext")]
        internal static IFilterApplicator Ideas_BaseAssetIdeaList_Assign_Exclude_AssetContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.BaseAssetIdeaList.Assign.AssetContext(filterMeta),
                ModifierManager.Common.Idea.ID.Exclude());
        }

        [ApplicatorName("Ideas/BaseAssetIdeaList/Assign/Status")]
        internal static IFilterApplicator Ideas_BaseAssetIdeaList_Assign_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.BaseAssetIdeaList.Assign.Status(filterMeta),
                ModifierManager.Common.Idea.Status.Include());
        }

        [ApplicatorName("Ideas/BaseAssetIdeaList/Assign/Category")]
        internal static IFilterApplicator Ideas_BaseAssetIdeaList_Assign_Category(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.BaseAssetIdeaList.Assign.Category(filterMeta),
                ModifierManager.Common.Idea.Category.Include());
        }

        [ApplicatorName("Ideas/BaseAssetIdeaList/Assign/Category/Forum")]
        internal static IFilterApplicator Ideas_BaseAssetIdeaList_Assign_Category_Forum(IFilterMeta filterMeta)
        {
            // This entry and the Forum one below share the assign Forum resolver and differ only
            // in the modifier, IdeaCategory Forum versus Idea Forum, matching the IdeaList pair.
            return new DefaultApplicator(
                ResolverManager.Ideas.BaseAssetIdeaList.Assign.Forum(filterMeta),
                ModifierManager.Common.IdeaCategory.Forum.Include());
        }

        [ApplicatorName("Ideas/BaseAssetIdeaList/Assign/Forum")]
        internal static IFilterApplicator Ideas_BaseAssetIdeaList_Assign_Forum(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.BaseAssetIdeaList.Assign.Forum(filterMeta),
                ModifierManager.Common.Idea.Forum.Include());
        }

        //Ideas/IdeaUserList
        [ApplicatorName("Ideas/IdeaUserList/IncludeSuspended")]
        internal static IFilterApplicator Ideas_IdeaUserList_IncludeSuspended(IFilterMeta filterMeta)
        {
            // The only entry in this file built on the Default False resolver; ShowSuspended below
            // handles the same IsSuspended field through CheckClosed with filterMeta.
            return new DefaultApplicator(
                ResolverManager.Default.False(filterMeta),
                ModifierManager.Common.IdeaUser.IsSuspended.Include());
        }

        [ApplicatorName("Ideas/IdeaUserList/ShowSuspended")]
        internal static IFilterApplicator Ideas_IdeaUserList_ShowSuspended(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaUserList.ShowSuspended(filterMeta),
                ModifierManager.Common.IdeaUser.IsSuspended.CheckClosed(filterMeta));
        }

        //Ideas/IdeaUserIdeasList
        [ApplicatorName("Ideas/IdeaUserIdeasList/IncludeAppropriate")]
        internal static IFilterApplicator Ideas_IdeaUserIdeasList_IncludeAppropriate(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.True(filterMeta),
                ModifierManager.Common.Idea.IsAppropriate.Include());
        }

        [ApplicatorName("Ideas/IdeaUserIdeasList/ShowInappropriate")]
        internal static IFilterApplicator Ideas_IdeaUserIdeasList_ShowInappropriate(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Ideas.IdeaUserIdeasList.ShowInappropriate(filterMeta),
                ModifierManager.Common.Idea.IsAppropriate.CheckClosed(filterMeta));
        }

        [ApplicatorName("Ideas/IdeaUserIdeasList/Author")]
        internal static IFilterApplicator Ideas_IdeaUserIdeasList_Author(IFilterMeta filterMeta)
        {
            // Reuses the context asset resolver, as CategoryList Forum does, and pairs it with the
            // Idea Author Include modifier.
            return new DefaultApplicator(
                ResolverManager.Default.Context.Asset(filterMeta),
                ModifierManager.Common.Idea.Author.Include());
        }
    }
}
