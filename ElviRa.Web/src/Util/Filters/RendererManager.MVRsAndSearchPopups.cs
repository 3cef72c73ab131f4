/*
 * Builds filter renderers on demand. Each static factory takes an IFilterMeta and fills a new
 * configuration object with fixed label, post-back, show-all/none and coercion settings. It then
 * passes the same filterMeta and that configuration to a DropDown, Checkbox, AssetType or
 * TagFilterRenderer constructor and returns the result as an IFilterRenderer. Dropdown factories
 * call QueryManager for their option query while the configuration is being built, and pass
 * filterMeta along only where that query takes it. The nested static classes only group factories
 * by screen and area, so the class path plus the method name picks a renderer. No state is shared,
 * and each call allocates fresh objects.
 */
#pragma warning disable 1591
namespace ElviRa.Web.Util.Filters {
    using ElviRa.Web;
    using ElviRa.Web.Filters;
    using ElviRa.Web.Filters.Renderers;
    using static ElviRa.Web.Helper;
    using AssetTypeConfiguration = ElviRa.Web.Filters.Renderers.AssetType.Configuration;
    using DropDownConfiguration = ElviRa.Web.Filters.Renderers.AbstractDropDown.Configuration;
    using BaseConfiguration = ElviRa.Web.Filters.Renderers.BaseRenderer.Configuration;
    
    internal static partial class RendererManager {
        
        // Filter renderers for TestSetMVR
        
        internal static partial class TestSetMVR {
            
            internal static partial class Dependencies {
                
                internal static partial class Assign {
                    
                    // Filter renderer '/AssetMix'.'Workitem' for Default.AssetType.
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // Sets AssetTypes as one comma-separated string naming Story, Defect and
                        // TestSet, and turns ShowAll on and ShowNone off.
                        // StoryMVR.Dependants.Assign and StoryMVR.Dependencies.Assign repeat this
                        // exact configuration, so a change meant for all three asset-type pickers
                        // has to be made in each.
                        AssetTypeConfiguration config = new AssetTypeConfiguration(){Label="Label\'Workitem Filter", AutoPostBack=true, ShowAll=true, ShowNone=false, AssetTypes="Story,Defect,TestSet"};
                        // The renderer type carries its full namespace because, inside a method
                        // named AssetType, the bare name binds to the enclosing method and not to
                        // the class. The AssetTypeConfiguration alias sidesteps the same clash for
                        // the configuration type, which is nested inside the renderer class.
                        return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                    }
                }
            }
        }
        
        // Filter renderers for MVRs
        
        internal static class MVRs {
            
            // Filter renderers for MVRs.EpicMVR
            
            internal static class EpicMVR {
                
                /// <summary>
                /// MVRs and its nested classes are not partial, unlike TestSetMVR, Popups and
                /// Lists. By the language rules, every factory under this path must therefore be
                /// declared inside this one body.
                /// </summary>
                internal static class Assign {
                    
                    // Filter renderer 'Epic.StrategicThemes' for Default.StrategicThemeDropdown in Services/plugins/Epic/MVRs/EpicMVR.Assign.cs.
                    internal static IFilterRenderer StrategicThemeDropdown(IFilterMeta filterMeta) {
                        // Sets LabelAttribute instead of Label and passes filterMeta into the
                        // query factory, so the option list is built from the calling filter's
                        // metadata each time this renderer is created. CoerceType.OidCollection is
                        // the coercion that every dropdown in this file uses.
                        DropDownConfiguration config = new DropDownConfiguration(){LabelAttribute="Epic.StrategicThemes", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.MVRs_EpicMVR_Assign_StrategicThemeDropdown(filterMeta), CoerceAction=CoerceType.OidCollection};
                        // The object initializer finishes before this constructor runs, including
                        // the QueryManager call. If building the query throws, no renderer is
                        // created and the exception reaches the caller.
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                    
                    // Filter renderer 'AttributeDefinition'Category'Epic'' for Default.Category in Services/plugins/Epic/MVRs/EpicMVR.Assign.cs.
                    internal static IFilterRenderer Category(IFilterMeta filterMeta) {
                        // The three Category factories in this class are the only ones that set
                        // ShowEmpty and DisplayDefault. They share the same label and flags and
                        // differ only in which QueryManager method supplies their options; this
                        // one uses the plain epic category query.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Category\'Epic", AutoPostBack=true, ShowAll=true, ShowNone=true, ShowEmpty=true, Query=QueryManager.Common_QuickFilter_EpicCategory(filterMeta), CoerceAction=CoerceType.OidCollection, DisplayDefault=true};
                        // A new configuration and DropDown are allocated on every call, and
                        // nothing here caches them.
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                    
                    // Filter renderer 'AttributeDefinition'Category'Epic'' for Default.EpicDependenciesCategoryInSelectedProject in Services/plugins/Epic/MVRs/EpicMVR.Assign.cs.
                    internal static IFilterRenderer EpicDependenciesCategoryInSelectedProject(IFilterMeta filterMeta) {
                        // Has the same settings as Category above, but takes its options from the
                        // dependencies-in-selected-project query, which also receives filterMeta.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Category\'Epic", AutoPostBack=true, ShowAll=true, ShowNone=true, ShowEmpty=true, Query=QueryManager.Common_QuickFilter_EpicCategory_Dependencies_In_SelectedProject(filterMeta), CoerceAction=CoerceType.OidCollection, DisplayDefault=true};
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                    
                    // Filter renderer 'AttributeDefinition'Category'Epic'' for Default.EpicDependantsCategoryInSelectedProject in Services/plugins/Epic/MVRs/EpicMVR.Assign.cs.
                    internal static IFilterRenderer EpicDependantsCategoryInSelectedProject(IFilterMeta filterMeta) {
                        // Mirrors the previous factory with the dependants-in-selected-project
                        // query. When a display flag changes on one of the three Category
                        // dropdowns, the other two need the same change to stay alike.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Category\'Epic", AutoPostBack=true, ShowAll=true, ShowNone=true, ShowEmpty=true, Query=QueryManager.Common_QuickFilter_EpicCategory_Dependants_In_SelectedProject(filterMeta), CoerceAction=CoerceType.OidCollection, DisplayDefault=true};
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                }
                
                // Filter renderers for MVRs.EpicMVR.EpicGoals
                
                internal static class EpicGoals {
                    
                    /// <summary>
                    /// Holds a single checkbox factory. DefectMVR.DefectGoals.QuickAdd further down
                    /// has an identical one.
                    /// </summary>
                    internal static class QuickAdd {
                        
                        // Filter renderer 'Checkbox'Show All Goals'' for Default.ShowAll in Services/plugins/Epic/MVRs/EpicMVR.EpicGoals.QuickAdd.cs.
                        internal static IFilterRenderer ShowAll(IFilterMeta filterMeta) {
                            // Checkboxes use the base configuration type, which here carries only
                            // a label and AutoPostBack. No query, coercion or all/none options are
                            // set.
                            BaseConfiguration config = new BaseConfiguration(){Label="Checkbox\'Show All Goals", AutoPostBack=true};
                            // The concrete Checkbox is returned as IFilterRenderer. This gives it
                            // the same signature as every other factory in this file, so callers
                            // can use all of them the same way.
                            return new ElviRa.Web.Filters.Renderers.Checkbox(filterMeta, config);
                        }
                    }
                }
            }
            
            // Filter renderers for MVRs.DefectMVR
            
            internal static class DefectMVR {
                
                // Filter renderers for MVRs.DefectMVR.DefectGoals
                
                internal static class DefectGoals {
                    
                    /// <summary>
                    /// Has the same shape as EpicMVR.EpicGoals.QuickAdd. The two ShowAll factories
                    /// build identical configurations, so they render the same checkbox in both
                    /// places.
                    /// </summary>
                    internal static class QuickAdd {
                        
                        // Filter renderer 'Checkbox'Show All Goals'' for Default.ShowAll in Services/plugins/Defect/MVRs/DefectMVR.DefectGoals.QuickAdd.cs.
                        internal static IFilterRenderer ShowAll(IFilterMeta filterMeta) {
                            // The label and AutoPostBack match the Epic goals checkbox exactly,
                            // and no other property is set.
                            BaseConfiguration config = new BaseConfiguration(){Label="Checkbox\'Show All Goals", AutoPostBack=true};
                            return new ElviRa.Web.Filters.Renderers.Checkbox(filterMeta, config);
                        }
                    }
                }
            }
            
            // Filter renderers for MVRs.IssueMVR
            
            internal static class IssueMVR {
                
                // Filter renderers for MVRs.IssueMVR.IssueRetrospectives
                
                internal static class IssueRetrospectives {
                    
                    /// <summary>
                    /// Groups the quick-add filters for issue retrospectives. Scope's query takes
                    /// no argument, while Timebox's query is built from filterMeta.
                    /// </summary>
                    internal static class QuickAdd {
                        
                        // Filter renderer 'AttributeDefinition'Scope'Retrospective'' for Default.Scope in Services/plugins/Issue/MVRs/IssueMVR.IssueRetrospectives.QuickAdd.cs.
                        internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                            // Only this factory and RetrospectiveIssues.QuickAdd.Scope set ShowAll
                            // to false. The query is called with no arguments, so filterMeta does
                            // not shape the scope list. HasQuickLookupAction=false and
                            // ShowNone=false are set on every Scope dropdown in this file.
                            DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Retrospective", AutoPostBack=true, ShowAll=false, ShowNone=false, Query=QueryManager.MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Scope(), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                            // filterMeta still reaches the renderer even though the query above
                            // was built without it.
                            return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                        }
                        
                        // Filter renderer 'AttributeDefinition'Timebox'Retrospective'' for Default.Timebox in Services/plugins/Issue/MVRs/IssueMVR.IssueRetrospectives.QuickAdd.cs.
                        internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                            // Keeps ShowNone off but ShowAll on. The Timebox dropdowns in the
                            // search lists further down turn both on, so the two groups differ in
                            // that one flag.
                            DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Timebox\'Retrospective", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Timebox(filterMeta), CoerceAction=CoerceType.OidCollection};
                            return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                        }
                    }
                }
            }
            
            // Filter renderers for MVRs.RetrospectiveMVR
            
            internal static class RetrospectiveMVR {
                
                // Filter renderers for MVRs.RetrospectiveMVR.RetrospectiveIssues
                
                internal static class RetrospectiveIssues {
                    
                    /// <summary>
                    /// The counterpart of the issue-retrospective quick-add, from the retrospective
                    /// side. It holds only a Scope factory.
                    /// </summary>
                    internal static class QuickAdd {
                        
                        // Filter renderer 'AttributeDefinition'Scope'Issue'' for Default.Scope in Services/plugins/Retrospective/MVRs/RetrospectiveMVR.RetrospectiveIssues.QuickAdd.cs.
                        internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                            // Matches the issue-retrospective Scope settings except for the label
                            // and the parameterless query it calls.
                            DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Issue", AutoPostBack=true, ShowAll=false, ShowNone=false, Query=QueryManager.MVRs_RetrospectiveMVR_RetrospectiveIssues_QuickAdd_Filter_Scope(), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                            return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                        }
                    }
                }
            }
        }
        
        // Filter renderers for Popups
        
        internal static partial class Popups {
            
            // Filter renderers for Popups.DefectTemplateList
            
            internal static class DefectTemplateList {
                
                /// <summary>
                /// Each TemplateList class holds one Filter class with one Scope factory, and all
                /// four use a parameterless query. This Popups sits directly under RendererManager,
                /// so it is a separate class from the Popups nested in Lists further down, even
                /// though both share the name.
                /// </summary>
                internal static class Filter {
                    
                    // Filter renderer 'AttributeDefinition'Scope'Defect'' for Default.Scope in dashboards/Plug-ins/Shared/Popups/Popups.DefectTemplateList.Filter.cs.
                    internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                        // Turns ShowAll on, unlike the two quick-add Scope dropdowns above.
                        // ShowNone and HasQuickLookupAction stay off, as on every Scope dropdown.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Defect", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Popups_DefectTemplateList_Filter_Scope(), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                        // Only the configuration differs from the other template lists; the
                        // renderer type and constructor call are the same.
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                }
            }
            
            // Filter renderers for Popups.StoryTemplateList
            
            internal static class StoryTemplateList {
                
                /// <summary>
                /// Same pattern as the defect template list, with the Story label and query.
                /// </summary>
                internal static class Filter {
                    
                    // Filter renderer 'AttributeDefinition'Scope'Story'' for Default.Scope in dashboards/Plug-ins/Shared/Popups/Popups.StoryTemplateList.Filter.cs.
                    internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                        // Differs from the defect template factory only in the label text and the
                        // QueryManager method.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Story", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Popups_StoryTemplateList_Filter_Scope(), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                }
            }
            
            // Filter renderers for Popups.EpicTemplateList
            
            internal static class EpicTemplateList {
                
                /// <summary>
                /// The Epic template list follows the same one-Scope pattern.
                /// </summary>
                internal static class Filter {
                    
                    // Filter renderer 'AttributeDefinition'Scope'Epic'' for Default.Scope in dashboards/Plug-ins/Epic/Popups/Popups.EpicTemplateList.Filter.cs.
                    internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                        // The query is called without filterMeta, like the other template-list
                        // Scope queries.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Epic", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Popups_EpicTemplateList_Filter_Scope(), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                }
            }
            
            // Filter renderers for Popups.RequestTemplateList
            
            internal static class RequestTemplateList {
                
                /// <summary>
                /// The Request template list completes the four template lists, each differing only
                /// in label and query.
                /// </summary>
                internal static class Filter {
                    
                    // Filter renderer 'AttributeDefinition'Scope'Request'' for Default.Scope in dashboards/Plug-ins/Request/Popups/Popups.RequestTemplateList.Filter.cs.
                    internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                        // Uses the same flag set as the three template lists above. A change to
                        // the template-list behaviour has to be repeated in all four.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Request", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Popups_RequestTemplateList_Filter_Scope(), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                }
            }
        }
        
        // Filter renderers for ProjectScorecard
        
        internal static class ProjectScorecard {
            
            // Filter renderers for ProjectScorecard.Summary
            
            internal static class Summary {
                
                /// <summary>
                /// Holds a single Status dropdown for the scorecard summary.
                /// </summary>
                internal static class Filter {
                    
                    // Filter renderer 'Scope.Status' for Default.Status in Services/plugins/Project_Scorecard/Project_Scorecard.Summary.Filter.cs.
                    internal static IFilterRenderer Status(IFilterMeta filterMeta) {
                        // Uses LabelAttribute like the strategic theme and build project
                        // dropdowns. NonResetting=true appears here and otherwise only on the
                        // Priority dropdowns. The query receives filterMeta.
                        DropDownConfiguration config = new DropDownConfiguration(){LabelAttribute="Scope.Status", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.ProjectScorecard_Summary_Filter_Status(filterMeta), CoerceAction=CoerceType.OidCollection, NonResetting=true};
                        // The same filterMeta goes to both the query factory and the renderer, so
                        // both are tied to the same filter.
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                }
            }
        }
        
        // Filter renderers for StoryMVR
        
        internal static class StoryMVR {
            
            // Filter renderers for StoryMVR.AffectedByDefects
            
            internal static class AffectedByDefects {
                
                /// <summary>
                /// The ThemeDropdown factories in AffectedByDefects, Dependants and Dependencies
                /// share the same label and flags and differ only in their query.
                /// </summary>
                internal static class Assign {
                    
                    // Filter renderer 'AttributeDefinition'Parent'Story'' for Default.ThemeDropdown in Services/plugins/Story/StoryMVR/StoryMVR.AffectedByDefects.Assign.cs.
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta) {
                        // Turns both ShowAll and ShowNone on, and the options come from a query
                        // built with filterMeta.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Parent\'Story", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.StoryMVR_AffectedByDefects_Assign_ThemeDropdown(filterMeta), CoerceAction=CoerceType.OidCollection};
                        // Produces the same kind of DropDown as the other theme factories; only
                        // the query object passed in through the configuration changes.
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                }
            }
            
            // Filter renderers for StoryMVR.CompletesPrimaryWorkitems
            
            internal static class CompletesPrimaryWorkitems {
                
                /// <summary>
                /// Holds one build project dropdown.
                /// </summary>
                internal static class Assign {
                    
                    // Filter renderer 'BuildRun.BuildProject' for Default.BuildProject in Services/plugins/Story/StoryMVR/StoryMVR.CompletesPrimaryWorkitems.Assign.cs.
                    internal static IFilterRenderer BuildProject(IFilterMeta filterMeta) {
                        // Uses LabelAttribute instead of Label. ShowNone is off and the query
                        // takes no arguments, so filterMeta plays no part in the option list.
                        DropDownConfiguration config = new DropDownConfiguration(){LabelAttribute="BuildRun.BuildProject", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.StoryMVR_CompletesPrimaryWorkitems_Assign_BuildProject(), CoerceAction=CoerceType.OidCollection};
                        // filterMeta is used here only by the renderer, not by the query.
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                }
            }
            
            // Filter renderers for StoryMVR.Dependants
            
            internal static class Dependants {
                
                /// <summary>
                /// Pairs a theme dropdown with an asset-type picker, as Dependencies.Assign below
                /// does.
                /// </summary>
                internal static class Assign {
                    
                    // Filter renderer 'AttributeDefinition'Parent'Story'' for Default.ThemeDropdown in Services/plugins/Story/StoryMVR/StoryMVR.Dependants.Assign.cs.
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta) {
                        // Has the same configuration as the AffectedByDefects theme dropdown
                        // except for its Dependants query.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Parent\'Story", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.StoryMVR_Dependants_Assign_ThemeDropdown(filterMeta), CoerceAction=CoerceType.OidCollection};
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                    
                    // Filter renderer '/AssetMix'.'Workitem' for Default.AssetType in Services/plugins/Story/StoryMVR/StoryMVR.Dependants.Assign.cs.
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // Identical to the TestSetMVR and StoryMVR.Dependencies asset-type
                        // configurations, offering Story, Defect and TestSet with no "none"
                        // option.
                        AssetTypeConfiguration config = new AssetTypeConfiguration(){Label="Label\'Workitem Filter", AutoPostBack=true, ShowAll=true, ShowNone=false, AssetTypes="Story,Defect,TestSet"};
                        // Fully qualified for the same reason as the other AssetType factories:
                        // the enclosing method's name would otherwise hide the type.
                        return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                    }
                }
            }
            
            // Filter renderers for StoryMVR.Dependencies
            
            internal static class Dependencies {
                
                /// <summary>
                /// Has the same two factories as Dependants.Assign; only the theme query differs.
                /// </summary>
                internal static class Assign {
                    
                    // Filter renderer 'AttributeDefinition'Parent'Story'' for Default.ThemeDropdown in Services/plugins/Story/StoryMVR/StoryMVR.Dependencies.Assign.cs.
                    internal static IFilterRenderer ThemeDropdown(IFilterMeta filterMeta) {
                        // Takes its options from the Dependencies-specific theme query, which
                        // receives filterMeta.
                        DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Parent\'Story", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.StoryMVR_Dependencies_Assign_ThemeDropdown(filterMeta), CoerceAction=CoerceType.OidCollection};
                        return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                    }
                    
                    // Filter renderer '/AssetMix'.'Workitem' for Default.AssetType in Services/plugins/Story/StoryMVR/StoryMVR.Dependencies.Assign.cs.
                    internal static IFilterRenderer AssetType(IFilterMeta filterMeta) {
                        // This is the third copy of the asset-type configuration. Keep the
                        // AssetTypes list in step with the other two copies.
                        AssetTypeConfiguration config = new AssetTypeConfiguration(){Label="Label\'Workitem Filter", AutoPostBack=true, ShowAll=true, ShowNone=false, AssetTypes="Story,Defect,TestSet"};
                        // Qualified by namespace because the method is named AssetType.
                        return new ElviRa.Web.Filters.Renderers.AssetType(filterMeta, config);
                    }
                }
            }
        }
        
        // Filter renderers for Lists
        
        internal static partial class Lists {
            
            // Filter renderers for Lists.Popups
            
            internal static partial class Popups {
                
                // Filter renderers for Lists.Popups.Search
                
                internal static partial class Search {
                    
                    // Filter renderers for Lists.Popups.Search.AllItems
                    
                    internal static class AllItems {
                        
                        /// <summary>
                        /// Holds the only tag filter in this file.
                        /// </summary>
                        internal static class Filter {
                            
                            // Filter renderer 'AttributeDefinition'TaggedWith'' for EntityTaggedWith.Tags in Services/lists/Popups.Search.AllItems.Filter.cs.
                            internal static IFilterRenderer Tags(IFilterMeta filterMeta) {
                                // The only factory that uses CoerceType.JsonStringArray instead of
                                // OidCollection. It is also the only one that leaves AutoPostBack
                                // at the configuration's default. Like the checkboxes, it uses the
                                // base configuration type.
                                BaseConfiguration config = new BaseConfiguration(){Label="AttributeDefinition\'TaggedWith", CoerceAction=CoerceType.JsonStringArray};
                                // TagFilterRenderer lives in ElviRa.Web.Util.Filters.Renderers,
                                // while every other renderer here comes from
                                // ElviRa.Web.Filters.Renderers. The full name keeps the two apart,
                                // because inside this file's namespace a bare Renderers resolves
                                // to the Util one first.
                                return new ElviRa.Web.Util.Filters.Renderers.TagFilterRenderer(filterMeta, config);
                            }
                        }
                    }
                    
                    // Filter renderers for Lists.Popups.Search.Defect
                    
                    internal static class Defect {
                        
                        /// <summary>
                        /// In the Defect search, the Scope, Timebox and Team queries all receive
                        /// filterMeta. Priority shares its query method with the Story search.
                        /// </summary>
                        internal static class Filter {
                            
                            // Filter renderer 'AttributeDefinition'Scope'Workitem'' for Default.Scope in Services/lists/Popups.Search.Defect.Filter.cs.
                            internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                                // Turns ShowAll on with ShowNone and quick lookup off, the same as
                                // the other search-list Scope dropdowns.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Lists_Popups_Search_Defect_Filter_Scope(filterMeta), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Timebox'Workitem'' for Default.Timebox in Services/lists/Popups.Search.Defect.Filter.cs.
                            internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                                // Search-list Timebox dropdowns turn ShowNone on, unlike the
                                // retrospective quick-add Timebox.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Timebox\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Lists_Popups_Search_Defect_Filter_Timebox(filterMeta), CoerceAction=CoerceType.OidCollection};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Team'Workitem'' for Default.Team in Services/lists/Popups.Search.Defect.Filter.cs.
                            internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                                // Team sets ShowAll and ShowNone both to true, and the
                                // Defect-specific query is built from filterMeta.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Team\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Lists_Popups_Search_Defect_Filter_Team(filterMeta), CoerceAction=CoerceType.OidCollection};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Priority'PrimaryWorkitem'' for Default.Priority in Services/lists/Popups.Search.Defect.Filter.cs.
                            internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                                // Every Priority dropdown sets NonResetting=true, like the
                                // scorecard Status. This one reuses the common workitem priority
                                // query that the Story search Priority also calls.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Priority\'PrimaryWorkitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta), CoerceAction=CoerceType.OidCollection, NonResetting=true};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                        }
                    }
                    
                    // Filter renderers for Lists.Popups.Search.Issue
                    
                    internal static class Issue {
                        
                        /// <summary>
                        /// Differs from the Defect search in that Team and Priority use
                        /// parameterless queries.
                        /// </summary>
                        internal static class Filter {
                            
                            // Filter renderer 'AttributeDefinition'Team'Workitem'' for Default.Team in Services/lists/Popups.Search.Issue.Filter.cs.
                            internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                                // Calls its Team query without filterMeta, while the Defect,
                                // Story, Task and Test Team dropdowns pass it in.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Team\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Lists_Popups_Search_Issue_Filter_Team(), CoerceAction=CoerceType.OidCollection};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Priority'PrimaryWorkitem'' for Default.Priority in Services/lists/Popups.Search.Issue.Filter.cs.
                            internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                                // Uses the issue-specific parameterless priority query instead of
                                // the common workitem one.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Priority\'PrimaryWorkitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.All_Issue_Priority(), CoerceAction=CoerceType.OidCollection, NonResetting=true};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Scope'Workitem'' for Default.Scope in Services/lists/Popups.Search.Issue.Filter.cs.
                            internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                                // Scope is the only Issue query that receives filterMeta.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Lists_Popups_Search_Issue_Filter_Scope(filterMeta), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                        }
                    }
                    
                    // Filter renderers for Lists.Popups.Search.Request
                    
                    internal static class Request {
                        
                        /// <summary>
                        /// The Request search filters only on Priority and Scope.
                        /// </summary>
                        internal static class Filter {
                            
                            // Filter renderer 'AttributeDefinition'Priority'PrimaryWorkitem'' for Default.Priority in Services/lists/Popups.Search.Request.Filter.cs.
                            internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                                // As in the Issue search, the priority options come from a
                                // parameterless query specific to this list.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Priority\'PrimaryWorkitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.All_Request_Priority(), CoerceAction=CoerceType.OidCollection, NonResetting=true};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Scope'Workitem'' for Default.Scope in Services/lists/Popups.Search.Request.Filter.cs.
                            internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                                // Follows the common search-list Scope pattern, with a
                                // Request-specific query built from filterMeta.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Lists_Popups_Search_Request_Filter_Scope(filterMeta), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                        }
                    }
                    
                    // Filter renderers for Lists.Popups.Search.Epic
                    
                    internal static class Epic {
                        
                        /// <summary>
                        /// Uses Epic attribute labels, while the other search lists use Workitem
                        /// and PrimaryWorkitem labels.
                        /// </summary>
                        internal static class Filter {
                            
                            // Filter renderer 'AttributeDefinition'Priority'Epic'' for Default.Priority in dashboards/Plug-ins/Epic/Lists/Popups.Search.Epic.Filter.cs.
                            internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                                // The options come from the common epic priority query with
                                // filterMeta, and NonResetting is set as on the other Priority
                                // dropdowns.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Priority\'Epic", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Common_QuickFilter_EpicPriority(filterMeta), CoerceAction=CoerceType.OidCollection, NonResetting=true};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Scope'Epic'' for Default.Scope in dashboards/Plug-ins/Epic/Lists/Popups.Search.Epic.Filter.cs.
                            internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                                // Keeps the shared Scope flags and calls the Epic search-specific
                                // scope query.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Epic", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Lists_Popups_Search_Epic_Filter_Scope(filterMeta), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                        }
                    }
                    
                    // Filter renderers for Lists.Popups.Search.Story
                    
                    internal static class Story {
                        
                        /// <summary>
                        /// The Story search has the full set of four dropdowns: Scope, Timebox,
                        /// Team and Priority.
                        /// </summary>
                        internal static class Filter {
                            
                            // Filter renderer 'AttributeDefinition'Scope'Workitem'' for Default.Scope in Services/lists/Popups.Search.Story.Filter.cs.
                            internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                                // Uses the same Scope flags as the other search lists, with the
                                // Story-specific query.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Lists_Popups_Search_Story_Filter_Scope(filterMeta), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Timebox'Workitem'' for Default.Timebox in Services/lists/Popups.Search.Story.Filter.cs.
                            internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                                // ShowNone is on, as on every search-list Timebox.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Timebox\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Lists_Popups_Search_Story_Filter_Timebox(filterMeta), CoerceAction=CoerceType.OidCollection};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Team'Workitem'' for Default.Team in Services/lists/Popups.Search.Story.Filter.cs.
                            internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                                // The Team options come from a Story-specific query built from
                                // filterMeta.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Team\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Lists_Popups_Search_Story_Filter_Team(filterMeta), CoerceAction=CoerceType.OidCollection};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Priority'PrimaryWorkitem'' for Default.Priority in Services/lists/Popups.Search.Story.Filter.cs.
                            internal static IFilterRenderer Priority(IFilterMeta filterMeta) {
                                // Shares Common_QuickFilter_WorkitemPriority with the Defect
                                // search, so any change to that query method affects both lists.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Priority\'PrimaryWorkitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Common_QuickFilter_WorkitemPriority(filterMeta), CoerceAction=CoerceType.OidCollection, NonResetting=true};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                        }
                    }
                    
                    // Filter renderers for Lists.Popups.Search.Task
                    
                    internal static class Task {
                        
                        /// <summary>
                        /// The Task search has no Priority dropdown. Its Scope, Timebox and Team
                        /// factories match the Story ones apart from the queries.
                        /// </summary>
                        internal static class Filter {
                            
                            // Filter renderer 'AttributeDefinition'Scope'Workitem'' for Default.Scope in Services/lists/Popups.Search.Task.Filter.cs.
                            internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                                // Calls the Task-specific scope query, passing filterMeta.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Lists_Popups_Search_Task_Filter_Scope(filterMeta), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Timebox'Workitem'' for Default.Timebox in Services/lists/Popups.Search.Task.Filter.cs.
                            internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                                // Timebox flags match those of the Story and Defect search lists.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Timebox\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Lists_Popups_Search_Task_Filter_Timebox(filterMeta), CoerceAction=CoerceType.OidCollection};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Team'Workitem'' for Default.Team in Services/lists/Popups.Search.Task.Filter.cs.
                            internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                                // A Task-specific Team query, built from filterMeta.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Team\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Lists_Popups_Search_Task_Filter_Team(filterMeta), CoerceAction=CoerceType.OidCollection};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                        }
                    }
                    
                    // Filter renderers for Lists.Popups.Search.Test
                    
                    internal static class Test {
                        
                        /// <summary>
                        /// The Test search repeats the Task pattern with queries specific to Test.
                        /// </summary>
                        internal static class Filter {
                            
                            // Filter renderer 'AttributeDefinition'Scope'Workitem'' for Default.Scope in Services/lists/Popups.Search.Test.Filter.cs.
                            internal static IFilterRenderer Scope(IFilterMeta filterMeta) {
                                // The last of the Scope dropdowns, still with ShowNone and quick
                                // lookup switched off.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Scope\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=false, Query=QueryManager.Lists_Popups_Search_Test_Filter_Scope(filterMeta), CoerceAction=CoerceType.OidCollection, HasQuickLookupAction=false};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Timebox'Workitem'' for Default.Timebox in Services/lists/Popups.Search.Test.Filter.cs.
                            internal static IFilterRenderer Timebox(IFilterMeta filterMeta) {
                                // Timebox for the Test search, with ShowAll and ShowNone both on.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Timebox\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Lists_Popups_Search_Test_Filter_Timebox(filterMeta), CoerceAction=CoerceType.OidCollection};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                            
                            // Filter renderer 'AttributeDefinition'Team'Workitem'' for Default.Team in Services/lists/Popups.Search.Test.Filter.cs.
                            internal static IFilterRenderer Team(IFilterMeta filterMeta) {
                                // Team for the Test search, with a query built from filterMeta.
                                DropDownConfiguration config = new DropDownConfiguration(){Label="AttributeDefinition\'Team\'Workitem", AutoPostBack=true, ShowAll=true, ShowNone=true, Query=QueryManager.Lists_Popups_Search_Test_Filter_Team(filterMeta), CoerceAction=CoerceType.OidCollection};
                                return new ElviRa.Web.Filters.Renderers.DropDown(filterMeta, config);
                            }
                        }
                    }
                }
            }
        }
    }
}
#pragma warning restore 1591
