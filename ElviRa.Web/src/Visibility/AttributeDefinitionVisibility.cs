/*
 * Decides whether an attribute definition is visible in an ambit, in tiers. First, forced
 * visibility: system-level checks can only force it hidden, and a required attribute is forced
 * visible. Otherwise the ambit calls back through GetVisibilityFor for each scope's configuration
 * from the checker. If that yields nothing, the late predicate table decides, and the default is
 * visible. IsValidToHide reports whether nothing is forced, so a configured hide could take
 * effect.
 */
using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa.Web.Visibility {
	public class AttributeDefinitionVisibility : Visibility, IVisiblityCallback {
		private readonly IAttributeDefinition _attribdef;
		private readonly ElviRa.Visibility.IVizConfigChecker _checker;
		private readonly IRequiredAttributeDefinitionService _requiredness;

		public AttributeDefinitionVisibility(IAttributeDefinition attribdef, ElviRa.Visibility.IVizConfigChecker checker, IRequiredAttributeDefinitionService requiredness) {
			_attribdef = attribdef;
			_checker = checker;
			_requiredness = requiredness;
		}

		public bool IsVisible(Ambit ambit) {
			
			var forced = ForcedVisibility(ambit);
			if(forced == null) {
				// A single-scope ambit asks once. A multi-scope ambit returns the first non-false
				// answer it gets.
				var willpower = ambit.IsVisible(this);
				if(willpower == null) {
					// Only Story.Benefits has a late predicate, so every other unconfigured
					// attribute ends up visible.
					return LateEvaluateDefinition() ?? true;
				}
				return willpower.GetValueOrDefault();
			} else {
				return forced.GetValueOrDefault();
			}
		}

		public object CacheKey { get { return _attribdef; } }
		
		bool? IVisiblityCallback.GetVisibilityFor(int? scopeID) {
			var checkedValue = _checker.IsVisible(scopeID, _attribdef.Token);
			if(checkedValue == null){
				// This helper always returns null, so an unconfigured field defers to the late
				// predicates and then to the visible default.
				return DefaultForUnconfiguredFields(scopeID);
			}
			return checkedValue;
		}
		
		bool? DefaultForUnconfiguredFields(int? scopeID) {
			return null;
		}

		public bool IsValidToHide(Ambit ambit) {
			return ForcedVisibility(ambit) == null;
		}
		
		private bool? ForcedVisibility(Ambit ambit) {
			var SysLevel = IsVisibleAtTheSystemLevel(ambit);
			if(SysLevel != null){
				return SysLevel;
			}
			// Checked after the system level, so a required attribute that is unlicensed or
			// belongs to a hidden type still stays hidden.
			if(_requiredness.IsRequired(_attribdef)) {
				return true;
			}
			return null;
		}
		
		private bool? IsVisibleAtTheSystemLevel(Ambit ambit){
			if(!_attribdef.IsLicensed) {
				return false;
			}
			if(!Licensing.LicensingSettings.IsLicensed(new Licensing.Managers.LicenseQuery(Licensing.Managers.LicenseDimension.Column, _attribdef.Token))){
				return false;
			}
			if(!_attribdef.AssetType.IsVisible(ambit)) {
				return false;
			}
			if(!EvaluateRelatedAssetType(ambit)) {
				return false;
			}
			if(!EvaluateVariantOf(ambit)) {
				return false;
			}
			if(!EvaluateJoinedBy(ambit)) {
				return false;
			}
			if(!EvaluateRelatedAttribute(ambit)) {
				return false;
			}
			if(!EvaluateSystemPredicate()) {
				return false;
			}
			return null;
		}
		
		bool EvaluateSystemPredicate(){
			string name;
			// The attribute's own token is looked up first, then its base's token. For example, a
			// definition whose base is BaseAsset.Ideas is governed by the Is Ideas Enabled
			// predicate.
			if(_systemPredicates.TryGetValue(_attribdef.Token, out name)) {
				return Web.Predicates.Predicate.EvaluateToken(name);
			}
			if(_attribdef.Base != null && _systemPredicates.TryGetValue(_attribdef.Base.Token, out name)) {
				return Web.Predicates.Predicate.EvaluateToken(name);
			}
			return true;
		}

		bool EvaluateRelatedAssetType(Ambit ambit) {
			var related = _attribdef.RelatedAssetType;
			return related == null || related.IsVisible(ambit);
		}

		bool EvaluateVariantOf(Ambit ambit) {
			var variant = _attribdef.VariantOf;
			// A definition that is its own variant needs no further check. Otherwise the variant
			// it derives from must be visible.
			return variant == _attribdef || variant.IsVisible(ambit);
		}
		
		bool EvaluateJoinedBy(Ambit ambit){
			var joinedBy = _attribdef.LeftDefinition;
			return joinedBy == null || joinedBy.IsVisible(ambit);
		}
		
		bool EvaluateRelatedAttribute(Ambit ambit) {
			var related = _attribdef.RelatedAttribute;
			return related == null || related.IsVisible(ambit);
		}
		
		bool? LateEvaluateDefinition() {
			string name;
			if(_latePredicates.TryGetValue(_attribdef.Token, out name)) {
				return Web.Predicates.Predicate.EvaluateToken(name);
			}
			return null;
		}

		/// <summary>
		/// Maps attribute tokens to predicate names that are evaluated by token. A false result
		/// hides the attribute whatever its configuration says.
		/// </summary>
		private static readonly IDictionary<string, string> _systemPredicates = new Dictionary<string, string> {
			{ "Member.Password", "License/Attributes/MemberPassword" },
			{ "Member.IdeasUserCache.IdeasRole", "Is Ideas Enabled" },
			{ "BaseAsset.Ideas", "Is Ideas Enabled" },
		};

		private static readonly IDictionary<string, string> _latePredicates = new Dictionary<string, string> {
			{ "Story.Benefits", "AlwaysFalse" },
		};

	}
}
