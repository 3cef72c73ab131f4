/*
 * Creates loaders from specifications. It builds dimension, fact and update loaders from
 * specifications, bridge loaders from multi-select list slices or custom tag values, and a table
 * loader from a runtime Type.
 */
using System;
using Ninject;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus
{
	public interface ILoaderFactory
	{
		DimensionLoader CreateDimensionLoaderFrom(DimensionSpecification dimensionSpec);
		TableLoader CreateFactLoaderFrom(FactSpecification factSpec);
		TableLoader CreateLoaderByType(Type loaderType);
		UpdateLoader CreateUpdateLoaderFrom(FactSpecification factSpec);
		BridgeLoader CreateMultiSelectBridgeFrom(CustomListSlice customListSlice);
		BridgeLoader CreateCustomTagBridgeFrom(CustomTagValue customTagValue);
	}
}
