/*
 * Sets up filter resolver factories for the MyHome pages and the iteration burndown planning view,
 * and turns off the compiler warning about missing XML documentation for public members. Each
 * method is static, is tagged with a ResolverName string, and takes an IFilterMeta. Each one fills
 * in a resolver Configuration whose Name repeats that string, constructs a new resolver, and
 * returns what Inject gives back. Most methods build profile-value resolvers, some with a literal
 * DefaultValue or with AllowReset false; the scope filters read the current scope token through a
 * LambdaResolver. The burndown start date, duration and iteration are built from other factories
 * in this file: CascadeResolver receives ordered arrays of them as delegates, and
 * CalculatedResolver is handed a creator plus an attribute token.
 */
#pragma warning disable 1591

using System;
using ElviRa.Web.Filters;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ResolverManager
    {
        internal static partial class MyHome
        {

            /// <summary>
            /// Both project filters pass their ResolverName string to the configuration as Name and
            /// hand filterMeta to a PendingProfileValueResolver.
            /// </summary>
            internal static class Projects
            {

                /// <summary>
                /// DefaultValue is the text false rather than a bool. Every Closed-style filter in
                /// this file uses that same literal, except SubQuery Completed, which uses the text
                /// true.
                /// </summary>
                [ResolverName("MyHome/Projects/ShowClosed")]
                internal static IFilterResolver ShowClosed(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Projects/ShowClosed",DefaultValue="false"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

                /// <summary>
                /// No DefaultValue is set, so the configuration keeps whatever its own type
                /// initialises it to. The same holds for every Theme, Status, Team and Iteration
                /// profile filter below.
                /// </summary>
                [ResolverName("MyHome/Projects/PlanningLevel")]
                internal static IFilterResolver PlanningLevel(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Projects/PlanningLevel"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

            }

            /// <summary>
            /// Holds a single closed-items toggle with the same shape and default as the project
            /// one.
            /// </summary>
            internal static class Requests
            {

                [ResolverName("MyHome/Requests/Closed")]
                internal static IFilterResolver Closed(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Requests/Closed",DefaultValue="false"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

            }

            /// <summary>
            /// Stories, Tasks and Tests each declare the same three filters: Theme and Status with
            /// no default, and Closed defaulting to false. They differ only in the path segment of
            /// the literal name. The key is not derived from the class, so a new filter needs its
            /// own string written out.
            /// </summary>
            internal static class Stories
            {

                /// <summary>
                /// Theme filter for stories; it is built exactly like the Tasks and Tests Theme
                /// filters except for the name.
                /// </summary>
                [ResolverName("MyHome/Stories/Theme")]
                internal static IFilterResolver Theme(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Stories/Theme"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

                [ResolverName("MyHome/Stories/Status")]
                internal static IFilterResolver Status(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Stories/Status"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

                /// <summary>
                /// The stories closed toggle uses the shared text default false.
                /// </summary>
                [ResolverName("MyHome/Stories/Closed")]
                internal static IFilterResolver Closed(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Stories/Closed",DefaultValue="false"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

            }

            /// <summary>
            /// Same three filters as Stories, keyed under MyHome/Tasks.
            /// </summary>
            internal static class Tasks
            {

                [ResolverName("MyHome/Tasks/Theme")]
                internal static IFilterResolver Theme(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Tasks/Theme"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

                [ResolverName("MyHome/Tasks/Status")]
                internal static IFilterResolver Status(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Tasks/Status"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

                [ResolverName("MyHome/Tasks/Closed")]
                internal static IFilterResolver Closed(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Tasks/Closed",DefaultValue="false"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

            }

            /// <summary>
            /// Same three filters as Stories, keyed under MyHome/Tests.
            /// </summary>
            internal static class Tests
            {

                [ResolverName("MyHome/Tests/Theme")]
                internal static IFilterResolver Theme(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Tests/Theme"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

                [ResolverName("MyHome/Tests/Status")]
                internal static IFilterResolver Status(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Tests/Status"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

                [ResolverName("MyHome/Tests/Closed")]
                internal static IFilterResolver Closed(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Tests/Closed",DefaultValue="false"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

            }

            /// <summary>
            /// Both theme lists register only a Closed toggle. The nested class name appears
            /// verbatim as a segment of the key, which keeps ThemesCustomerList and ThemesList
            /// distinct.
            /// </summary>
            internal static class Themes
            {

                /// <summary>
                /// Closed toggle for the customer-facing theme list.
                /// </summary>
                internal static class ThemesCustomerList
                {

                    [ResolverName("MyHome/Themes/ThemesCustomerList/Closed")]
                    internal static IFilterResolver Closed(IFilterMeta filterMeta){
                       
                       var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Themes/ThemesCustomerList/Closed",DefaultValue="false"};
                       return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                    }

                }

                /// <summary>
                /// Closed toggle for the plain theme list.
                /// </summary>
                internal static class ThemesList
                {

                    [ResolverName("MyHome/Themes/ThemesList/Closed")]
                    internal static IFilterResolver Closed(IFilterMeta filterMeta){
                       
                       var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Themes/ThemesList/Closed",DefaultValue="false"};
                       return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                    }

                }

            }

            /// <summary>
            /// Keys under this class repeat Summary twice, for example
            /// MyHome/Summary/Summary/Workitems/New/Scope, while the class nesting has only one
            /// Summary level. Callers must use the string as written, not one built from the class
            /// path.
            /// </summary>
            internal static class Summary
            {

                internal static class MemberSummary
                {

                    internal static class Filter
                    {

                        [ResolverName("MyHome/Summary/Summary/MemberSummary/Filter/Scope")]
                        internal static IFilterResolver Scope(IFilterMeta filterMeta){
                           
                           // The lambda captures nothing and reads
                           // Global.ContextManager.ScopeContext.Token whenever GetValue is
                           // invoked, so the value reflects the scope context at that moment
                           // rather than at construction. filterMeta is not passed to this
                           // resolver.
                           var config = new ElviRa.Web.Filters.Resolvers.LambdaResolver.Configuration{Name="MyHome/Summary/Summary/MemberSummary/Filter/Scope",GetValue=()=>Global.ContextManager.ScopeContext.Token};
                           return Inject(new ElviRa.Web.Filters.Resolvers.LambdaResolver(config));
                        }

                    }

                }

                internal static class Owner
                {

                    internal static class New
                    {

                        [ResolverName("MyHome/Summary/Summary/Owner/New/Member")]
                        internal static IFilterResolver Member(IFilterMeta filterMeta){
                           
                           // DefaultValue is the literal token $Me and AllowReset is false. The
                           // same pair is repeated in both Theme owner filters below.
                           var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Summary/Summary/Owner/New/Member",DefaultValue="$Me",AllowReset=false};
                           return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                        }

                    }

                }

                /// <summary>
                /// Filters for new workitems in the summary: Theme and Status have no default,
                /// CheckClosed defaults to false, and Scope reuses the lambda pattern of the
                /// MemberSummary Scope filter.
                /// </summary>
                internal static class Workitems
                {

                    internal static class New
                    {

                        [ResolverName("MyHome/Summary/Summary/Workitems/New/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta){
                           
                           var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Summary/Summary/Workitems/New/Theme"};
                           return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                        }

                        [ResolverName("MyHome/Summary/Summary/Workitems/New/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta){
                           
                           var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Summary/Summary/Workitems/New/Status"};
                           return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                        }

                        /// <summary>
                        /// The name says CheckClosed rather than Closed, but the configuration is
                        /// the same as the other closed toggles.
                        /// </summary>
                        [ResolverName("MyHome/Summary/Summary/Workitems/New/CheckClosed")]
                        internal static IFilterResolver CheckClosed(IFilterMeta filterMeta){
                           
                           var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Summary/Summary/Workitems/New/CheckClosed",DefaultValue="false"};
                           return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                        }

                        [ResolverName("MyHome/Summary/Summary/Workitems/New/Scope")]
                        internal static IFilterResolver Scope(IFilterMeta filterMeta){
                           
                           // GetValue here is the same as in the MemberSummary Scope filter and
                           // only the Name differs, so both return the same current scope token.
                           var config = new ElviRa.Web.Filters.Resolvers.LambdaResolver.Configuration{Name="MyHome/Summary/Summary/Workitems/New/Scope",GetValue=()=>Global.ContextManager.ScopeContext.Token};
                           return Inject(new ElviRa.Web.Filters.Resolvers.LambdaResolver(config));
                        }

                    }

                    internal static class SubQuery
                    {

                        internal static class Default
                        {

                            [ResolverName("MyHome/Summary/Summary/Workitems/SubQuery/Default/Completed")]
                            internal static IFilterResolver Completed(IFilterMeta filterMeta){
                               
                               // Unlike most filters in this file, this one builds a plain
                               // ProfileValueResolver from the configuration alone, so filterMeta
                               // is ignored. Its default is the text true.
                               var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Summary/Summary/Workitems/SubQuery/Default/Completed",DefaultValue="true"};
                               return Inject(new ElviRa.Web.Filters.Resolvers.ProfileValueResolver(config));
                            }

                        }

                    }

                }

            }

            /// <summary>
            /// Theme (singular) is a separate class from Themes above. Its keys start with
            /// MyHome/Theme/ and it holds only owner filters.
            /// </summary>
            internal static class Theme
            {

                internal static class ThemesCustomerList
                {

                    internal static class Owner
                    {

                        internal static class New
                        {

                            [ResolverName("MyHome/Theme/ThemesCustomerList/Owner/New/Member")]
                            internal static IFilterResolver Member(IFilterMeta filterMeta){
                               
                               // Same $Me default and AllowReset false as the Summary owner
                               // filter; only the Name differs.
                               var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Theme/ThemesCustomerList/Owner/New/Member",DefaultValue="$Me",AllowReset=false};
                               return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                            }

                        }

                    }

                }

                internal static class ThemesList
                {

                    internal static class Owner
                    {

                        internal static class New
                        {

                            [ResolverName("MyHome/Theme/ThemesList/Owner/New/Member")]
                            internal static IFilterResolver Member(IFilterMeta filterMeta){
                               
                               // Mirrors the customer-list owner filter under the ThemesList
                               // segment.
                               var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="MyHome/Theme/ThemesList/Owner/New/Member",DefaultValue="$Me",AllowReset=false};
                               return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                            }

                        }

                    }

                }

            }

        }

        internal static partial class Planning
        {

            /// <summary>
            /// The burndown filters form a chain. Iteration cascades over a user-level filter and a
            /// common iteration filter. TimeboxStartDate and TimeboxDuration are given that
            /// Iteration cascade as their creator, and ScopeStartDate and ScopeDuration are given
            /// the primary scope. StartDate and Duration each cascade over a timebox source, a
            /// scope source and a literal default, in that order.
            /// </summary>
            internal static class IterationBurndown
            {

                /// <summary>
                /// Team is a pending profile filter with no default.
                /// </summary>
                [ResolverName("Planning/IterationBurndown/Team")]
                internal static IFilterResolver Team(IFilterMeta filterMeta){
                   
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="Planning/IterationBurndown/Team"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                }

                [ResolverName("Planning/IterationBurndown/DefaultStartDate")]
                internal static IFilterResolver DefaultStartDate(IFilterMeta filterMeta){
                   
                   // A plain ProfileValueResolver built without filterMeta, with a literal date
                   // string as DefaultValue. It is the last creator in the StartDate cascade.
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="Planning/IterationBurndown/DefaultStartDate",DefaultValue="1/1/2008"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.ProfileValueResolver(config));
                }

                [ResolverName("Planning/IterationBurndown/DefaultDuration")]
                internal static IFilterResolver DefaultDuration(IFilterMeta filterMeta){
                   
                   // The default holds a number and a unit in one text value. It is the last
                   // creator in the Duration cascade, after the two calculated sources.
                   var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="Planning/IterationBurndown/DefaultDuration",DefaultValue="13 Weeks"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.ProfileValueResolver(config));
                }

                [ResolverName("Planning/IterationBurndown/Iteration")]
                internal static IFilterResolver Iteration(IFilterMeta filterMeta){
                   
                   // Method groups are converted to Func<IFilterMeta,IFilterResolver>, with
                   // User.Iteration first and IterationCommon.Filter.Iteration second;
                   // CascadeResolver receives them in that order. Inside this class the bare name
                   // Iteration binds to this method, not to User.Iteration, and the calculated
                   // timebox resolvers below rely on that.
                   var config = new ElviRa.Web.Filters.Resolvers.CascadeResolver.Configuration{Name="Planning/IterationBurndown/Iteration",ResolverCreators=new Func<IFilterMeta,IFilterResolver>[]{Planning.IterationBurndown.User.Iteration,Planning.IterationCommon.Filter.Iteration}};
                   return Inject(new ElviRa.Web.Filters.Resolvers.CascadeResolver(filterMeta,config));
                }

                [ResolverName("Planning/IterationBurndown/StartDate")]
                internal static IFilterResolver StartDate(IFilterMeta filterMeta){
                   
                   // Creators are listed timebox, then scope, then the literal default.
                   // TimeboxStartDate uses the Iteration cascade as its creator, so the first
                   // entry in turn involves both iteration filters.
                   var config = new ElviRa.Web.Filters.Resolvers.CascadeResolver.Configuration{Name="Planning/IterationBurndown/StartDate",ResolverCreators=new Func<IFilterMeta,IFilterResolver>[]{TimeboxStartDate,ScopeStartDate,DefaultStartDate}};
                   return Inject(new ElviRa.Web.Filters.Resolvers.CascadeResolver(filterMeta,config));
                }

                [ResolverName("Planning/IterationBurndown/Duration")]
                internal static IFilterResolver Duration(IFilterMeta filterMeta){
                   
                   // Follows the same shape as StartDate, using the duration counterparts in the
                   // same order. The timebox and scope entries use different ConversionMethods
                   // members, so changing the conversion on one entry leaves the other unchanged.
                   var config = new ElviRa.Web.Filters.Resolvers.CascadeResolver.Configuration{Name="Planning/IterationBurndown/Duration",ResolverCreators=new Func<IFilterMeta,IFilterResolver>[]{TimeboxDuration,ScopeDuration,DefaultDuration}};
                   return Inject(new ElviRa.Web.Filters.Resolvers.CascadeResolver(filterMeta,config));
                }

                [ResolverName("Planning/IterationBurndown/TimeboxStartDate")]
                internal static IFilterResolver TimeboxStartDate(IFilterMeta filterMeta){
                   
                   // CreateResolver is this class's Iteration method group, which is the cascade.
                   // AttributeDefinitionToken names Timebox.BeginDate, and no ConversionMethod is
                   // set here, unlike the duration variants.
                   var config = new ElviRa.Web.Filters.Resolvers.CalculatedResolver.Configuration{Name="Planning/IterationBurndown/TimeboxStartDate",CreateResolver=Iteration,AttributeDefinitionToken="Timebox.BeginDate"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.CalculatedResolver(filterMeta,config));
                }

                [ResolverName("Planning/IterationBurndown/ScopeStartDate")]
                internal static IFilterResolver ScopeStartDate(IFilterMeta filterMeta){
                   
                   // Same as TimeboxStartDate, except CreateResolver is
                   // ResolverManager.Default.Context.PrimaryScope and the token is
                   // Scope.BeginDate.
                   var config = new ElviRa.Web.Filters.Resolvers.CalculatedResolver.Configuration{Name="Planning/IterationBurndown/ScopeStartDate",CreateResolver=ResolverManager.Default.Context.PrimaryScope,AttributeDefinitionToken="Scope.BeginDate"};
                   return Inject(new ElviRa.Web.Filters.Resolvers.CalculatedResolver(filterMeta,config));
                }

                [ResolverName("Planning/IterationBurndown/TimeboxDuration")]
                internal static IFilterResolver TimeboxDuration(IFilterMeta filterMeta){
                   
                   // Pairs the Iteration cascade with Timebox.Duration and converts with ToDays.
                   var config = new ElviRa.Web.Filters.Resolvers.CalculatedResolver.Configuration{Name="Planning/IterationBurndown/TimeboxDuration",CreateResolver=Iteration,AttributeDefinitionToken="Timebox.Duration",ConversionMethod=ElviRa.Web.Filters.Resolvers.CalculatedResolver.ConversionMethods.ToDays};
                   return Inject(new ElviRa.Web.Filters.Resolvers.CalculatedResolver(filterMeta,config));
                }

                [ResolverName("Planning/IterationBurndown/ScopeDuration")]
                internal static IFilterResolver ScopeDuration(IFilterMeta filterMeta){
                   
                   // Pairs the primary scope with Scope.Duration but converts with ToWeeks rather
                   // than the ToDays used by the timebox variant.
                   var config = new ElviRa.Web.Filters.Resolvers.CalculatedResolver.Configuration{Name="Planning/IterationBurndown/ScopeDuration",CreateResolver=ResolverManager.Default.Context.PrimaryScope,AttributeDefinitionToken="Scope.Duration",ConversionMethod=ElviRa.Web.Filters.Resolvers.CalculatedResolver.ConversionMethods.ToWeeks};
                   return Inject(new ElviRa.Web.Filters.Resolvers.CalculatedResolver(filterMeta,config));
                }


                /// <summary>
                /// Nested so that its Iteration does not clash with the cascade of the same name in
                /// the enclosing class. It is reached from outside only by qualified name.
                /// </summary>
                internal static class User
                {

                    /// <summary>
                    /// First creator in the Iteration cascade. It is a pending profile filter built
                    /// with filterMeta, with no DefaultValue, and AllowReset is left at its
                    /// configuration value.
                    /// </summary>
                    [ResolverName("Planning/IterationBurndown/User/Iteration")]
                    internal static IFilterResolver Iteration(IFilterMeta filterMeta){
                       
                       var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="Planning/IterationBurndown/User/Iteration"};
                       return Inject(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta,config));
                    }

                }

            }

            internal static partial class IterationCommon
            {

                internal static partial class Filter
                {

                    [ResolverName("Planning/IterationCommon/Filter/Iteration")]
                    internal static IFilterResolver Iteration(IFilterMeta filterMeta){
                       
                       // Second creator in the Iteration cascade. It is a plain
                       // ProfileValueResolver, so filterMeta is not passed on; AllowReset is false
                       // and there is no DefaultValue.
                       var config = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration{Name="Planning/IterationCommon/Filter/Iteration",AllowReset=false};
                       return Inject(new ElviRa.Web.Filters.Resolvers.ProfileValueResolver(config));
                    }

                }

            }

        }

    }
}
