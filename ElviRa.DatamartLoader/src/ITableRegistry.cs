/*
 * Exposes the groups of loaders a load works through: config tables, dimensions and facts with and
 * without specifications, calculated-measure updates, trees and bridges. It also exposes dimension
 * specifications for views.
 */
using System.Collections.Generic;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus
{
    public interface ITableRegistry
    {
        IEnumerable<TableLoader> ConfigTables();
        IEnumerable<TableLoader> NonSpecificationDimensions();
        IEnumerable<TableLoader> NonSpecificationFacts();
        IEnumerable<UpdateLoader> UpdateCalculatedMeasures();
        IEnumerable<TableLoader> CalculatedNonSpecificationFacts();
        IEnumerable<DimensionLoader> Dimensions();
        IEnumerable<TableLoader> Facts();
        IEnumerable<TreeLoader> Trees();
        IEnumerable<BridgeLoader> Bridges();
        IEnumerable<DimensionSpecification> ViewSpecifications();
    }
}
