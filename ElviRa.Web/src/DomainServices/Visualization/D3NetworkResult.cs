/*
 * Packages a visualization node with the relation choices offered for it. Both constructors turn
 * each RelationType into a VisualizationCustomizer through a UIRelation fetched from the service
 * locator. That pairs the relation's name with a localized label and sorts the list alphabetically
 * by that label. The first constructor also lets the caller change the list before sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models.Visualization.Relationships;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices.Visualization
{
    public class D3NetworkResult
    {
        public D3NetworkResult(D3Node d3Node, List<RelationType> relations, Action<List<VisualizationCustomizer>> adjustments)
        {
            // Resolved from the service locator on each construction, rather than passed in.
            var uiRelation = Locator.Resolve<UIRelation>();
            Node = d3Node;
            Relations = new List<VisualizationCustomizer>();
            relations.ForEach(relation => {
                                        Relations.Add(uiRelation.SetRelation(relation.ToString()));
                                      });
            // The caller's adjustments run before sorting, so entries they add are still ordered
            // by label.
            adjustments(Relations);
            Relations = Relations.OrderAlphabeticallyBy(relation => relation.Localized).ToList();
        }

        public D3NetworkResult(D3Node d3Node, List<RelationType> relations)
        {
            var uiRelation = Locator.Resolve<UIRelation>();
            Node = d3Node;
            Relations = new List<VisualizationCustomizer>();
            relations.ForEach(relation => {
                                        Relations.Add(uiRelation.SetRelation(relation.ToString()));
                                      });
            Relations = Relations.OrderAlphabeticallyBy(relation => relation.Localized).ToList();
        }

        public List<VisualizationCustomizer> Relations { get; private set; }
        
        public D3Node Node       { get; private set; }

        /// <summary>
        /// Neither constructor sets this, so it stays null until a caller assigns it.
        /// </summary>
        public string Configuration { get; set; }
    }

    public class UIRelation
    {
        private readonly ILocalizer _localizer;

        public UIRelation(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        /// <summary>
        /// For a relation string X, the label is looked up under the key "Visualization'X".
        /// </summary>
        public VisualizationCustomizer SetRelation(string relation)
        {
            return new VisualizationCustomizer{ RelationType = relation, Localized = _localizer.Resolve("Visualization'" + relation)};
        }
    }

    public class VisualizationCustomizer
    {
        public string RelationType { get; set; }
        public string Localized { get; set; } 
    }
}
