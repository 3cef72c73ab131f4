/*
 * Creates the loaders that fill datamart tables and update calculated measures. Each Create method
 * builds a loader from connections, the load moment and other settings received in the
 * constructor. It then calls the kernel's Inject, so dependencies injected by property or method
 * are filled in before the loader is returned. CreateLoaderByType instead lets the kernel build
 * the whole object from its type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using Ninject;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus {
	public class LoaderFactory : ILoaderFactory {
		private readonly EnterpriseConnection _enterpriseConnection;
		private readonly DatamartConnection _datamartConnection;
		private readonly Options _options;
		private readonly Timezone _timezone;
		private readonly IKernel _serviceLocator;
		private readonly Moment _moment;
		private readonly ILog _log;
		private readonly PurgeSetting _purgeSetting;

		public LoaderFactory(EnterpriseConnection enterpriseConnection, DatamartConnection datamartConnection, Options options, Timezone timezone, IKernel serviceLocator, Moment moment, ILog log, PurgeSetting purgeSetting) {
			_enterpriseConnection = enterpriseConnection;
			_datamartConnection = datamartConnection;
			_options = options;
			_timezone = timezone;
			_serviceLocator = serviceLocator;

			_moment = moment;
			_log = log;
			_purgeSetting = purgeSetting;
		}

		public DimensionLoader CreateDimensionLoaderFrom(DimensionSpecification dimensionSpec) {
			var loader = new DimensionLoader(_enterpriseConnection, _datamartConnection, dimensionSpec, _moment);
			_serviceLocator.Inject(loader);
			return loader;
		}

		public UpdateLoader CreateUpdateLoaderFrom(FactSpecification factSpec) {
			var calc = new UpdateLoader(_datamartConnection,_log);
			// Every calculated-measure updater of the fact specification is added before
			// injection; a specification with none gives an update loader with no updaters added.
			foreach (var calculatedMeasureUpdater in factSpec.CalculatedMeasureUpdaters) {
				calc.Add(calculatedMeasureUpdater);
			}
			_serviceLocator.Inject(calc);
			return calc;
		}

		/// <summary>
		/// Both bridge methods return their concrete loader through the BridgeLoader base type,
		/// with the slice or tag value that defines the bridge.
		/// </summary>
		public BridgeLoader CreateMultiSelectBridgeFrom(CustomListSlice customListSlice) {
			var multiSelectBridge = new MultiSelectBridgeLoader(_enterpriseConnection, _datamartConnection, _moment, customListSlice);
			_serviceLocator.Inject(multiSelectBridge);
			return multiSelectBridge;
		}

		public BridgeLoader CreateCustomTagBridgeFrom(CustomTagValue customTag) {
			var customTagBridge = new CustomTagBridgeLoader(_enterpriseConnection, _datamartConnection, _moment, customTag);
			_serviceLocator.Inject(customTagBridge);
			return customTagBridge;
		}

		public TableLoader CreateFactLoaderFrom(FactSpecification factSpec) {
			// Unlike the other loaders, a fact loader also receives the options, timezone and
			// purge setting.
			var loader = new FactLoader(_enterpriseConnection, _datamartConnection, factSpec, _options, _timezone, _moment,_purgeSetting);
			_serviceLocator.Inject(loader);
			return loader;
		}

		public TableLoader CreateLoaderByType(Type loaderType) {
			// The cast throws InvalidCastException if the kernel's object is not a
			// TableLoaderBase.
			return (TableLoaderBase)_serviceLocator.Get(loaderType);
		}
	}
}
