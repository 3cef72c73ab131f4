/*
 * Decides whether UI objects are hidden or shown by routing each one to a visibility evaluator.
 * The constructor creates one evaluator per Evalinfos entry with Activator, which needs a
 * parameterless constructor. It initializes each with this manager, the meta model, the profile
 * section under its key and one map shared by all of them. Hide, Show and IsVisible ask the
 * evaluators in Evalinfos order and use the first whose CanEvaluate accepts the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Web.Visibility {
	public class VisibilityManager : IVisibilityManager {
		private class EvalInfo {
			public Type type;
			public string key;

			public EvalInfo(Type a, string b) {
				type = a;
				key = b;
			}
		}

		private ICollection<IVisibilityEvaluator> _evaluators;
		private EvalInfo[] Evalinfos = new[] {
			new EvalInfo(typeof (AssetTypeEvaluator), AssetTypeEvaluator.Key),
			new EvalInfo(typeof (NamedFeatureEvaluator), NamedFeatureEvaluator.Key),
			new EvalInfo(typeof (MenuItemEvaluator), MenuItemEvaluator.Key),
		   new EvalInfo(typeof (OperationEvaluator), OperationEvaluator.Key),
			new EvalInfo(typeof (ActionItemEvaluator), ActionItemEvaluator.Key)
		};

		private IDictionary _map = new Hashtable();

		public VisibilityManager(VisibilityProfile config, ElviRa.Meta.IMetaModel meta) {
			Evaluators.Clear();
			foreach (var evaltype in Evalinfos) {
				// Types that do not implement IVisibilityEvaluator come back null and are skipped.
				var eval = Activator.CreateInstance(evaltype.type) as IVisibilityEvaluator;
				if (eval != null) {
					eval.Initialize(this, meta, config[evaltype.key], _map);
					Evaluators.Add(eval);
				}
			}
		}

		private ICollection<IVisibilityEvaluator> Evaluators {
			get { return _evaluators ?? (_evaluators = new List<IVisibilityEvaluator>()); }
		}

		public void Hide(object obj) {
			if (obj == null) {
				return;
			}

			// Null and objects that no evaluator accepts are ignored, both here and in Show.
			foreach (IVisibilityEvaluator ve in Evaluators) {
				if (ve.CanEvaluate(obj)) {
					ve.Hide(obj);
					return;
				}
			}
		}

		public void Show(object obj) {
			if (obj == null) {
				return;
			}

			foreach (IVisibilityEvaluator ve in Evaluators) {
				if (ve.CanEvaluate(obj)) {
					ve.Show(obj);
					return;
				}
			}
		}

		public void Reset() {
			// Clears the map every evaluator was given, dropping whatever state they kept in it.
			_map.Clear();
		}

		private bool IsVisible(object obj) {
			if (obj == null) {
				return true;
			}

			foreach (var ve in Evaluators) {
				if (ve.CanEvaluate(obj)) {
					return ve.Evaluate(obj);
				}
			}

			// Unlike Hide and Show, an object with no evaluator is an error here, while null
			// counts as visible.
			throw new ArgumentException("VisibilityEvaluator for object could not be found.\nType: " + obj.GetType().AssemblyQualifiedName);
		}

		public string GetConfigurationValue(ElviRa.Licensing.Managers.ConfigurationKey key) {
			return ElviRa.Licensing.LicensingSettings.GetConfigurationValue(key);
		}

		public bool IsVisible(IAssetType objective) {
			// Asset types bypass the evaluators and answer for themselves at global ambit.
			return objective.IsVisible(Ambit.Global);
		}

		public bool IsVisible(NamedFeature objective) {
			// The object cast selects the private overload instead of recursing into this one.
			return IsVisible((object)objective);
		}

		public bool IsVisible(ElviRa.Web.UIMeta.MenuItem objective) {
			return IsVisible((object)objective);
		}

		public bool IsVisible(IOperation objective) {
			return this.IsVisible((object)objective);
		}

		public bool IsVisible(ElviRa.Web.UIMeta.ActionItem objective) {
			return this.IsVisible((object)objective);
		}
	}
}
