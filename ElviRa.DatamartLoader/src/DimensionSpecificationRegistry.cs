/*
 * Finds and creates dimension specification classes by reflection. RetrieveDimensionSpecifications
 * scans the calling assembly for each type assignable to the type argument, except the type
 * itself. It creates each one with its parameterless constructor and casts it to
 * DimensionSpecification. Find returns the first specification in a sequence that matches a type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus {
	public class DimensionSpecificationRegistry<TDimensionSpecification> {
		public IEnumerable<DimensionSpecification> RetrieveDimensionSpecifications() {
			// GetCallingAssembly is the assembly of the calling method, so results depend on where
			// the call is made; the query is deferred, so new instances are created on each
			// enumeration.
			return Assembly.GetCallingAssembly().GetTypes()
				.Where(type => typeof(TDimensionSpecification).IsAssignableFrom(type) && type != typeof(TDimensionSpecification))
				.Select(type => Activator.CreateInstance(type))
				.Cast<DimensionSpecification>();
		}
	}

	public class ListDimensionSpecificationRegistry : DimensionSpecificationRegistry<ListDimensionSpecification> {
	}

	public class LabelDimensionSpecificationRegistry : DimensionSpecificationRegistry<LabelDimensionSpecification> { }

	public static class DimensionSpecificationHelper {
		public static TDimensionSpecification Find<TDimensionSpecification>(this IEnumerable<DimensionSpecification> specs) {
			// First throws InvalidOperationException when no specification matches.
			return specs
				.Where(spec => spec.GetType().IsAssignableFrom(typeof(TDimensionSpecification)))
				.Cast<TDimensionSpecification>().First();
		}
	}
}
