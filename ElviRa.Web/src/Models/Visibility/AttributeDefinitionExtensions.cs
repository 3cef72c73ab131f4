/*
 * Extension methods that decide which attributes appear on the display-fields page and whether
 * their requiredness may change. ShowOnDisplayFieldsPage excludes canned-required attributes and
 * the AssetType and State types. It then requires EvaluateConfigurability, a chain of licensing,
 * asset-type visibility, system-predicate and effort-tracking checks. That chain recurses into an
 * attribute's VariantOf, LeftDefinition and RelatedAttribute, so a derived attribute is shown only
 * when the attributes it builds on qualify too.
 */
using System.Collections.Generic;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Predicates;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Visibility {
	public static class AttributeDefinitionExtensions {

		/// <summary>
		/// Maps attribute tokens to predicate tokens that must evaluate true for the attribute to
		/// be configurable. Tokens not listed here pass.
		/// </summary>
		private static readonly IDictionary<string, string> _systemPredicates = new Dictionary<string, string>() {
			{"Member.Password", "License/Attributes/MemberPassword"},
			{"Member.IdeasUserCache.IdeasRole", "Is Ideas Enabled"},
		};

		public static bool IsRequiredByTheSystem(this IAttributeDefinition attribute) {
			return attribute.IsCannedRequired;
		}

		public static bool IsSpecialSystemAttribute(this IAttributeDefinition attribute) {
			return attribute.AttributeType == AttributeType.AssetType || attribute.AttributeType == AttributeType.State;
		}

		/// <summary>
		/// Checks run in order, and the first one that fails returns false. Example: a LongText
		/// attribute on a never-editable column passes, while a Text attribute on the same column
		/// does not.
		/// </summary>
		public static bool CanChangeRequiredness(this IAttributeDefinition attribute, IColumnManagerColumn column) {
			if(attribute.IsReadOnly) {
				return false;
			}

			if(attribute.IsCannedRequired) {
				return false;
			}

			if(attribute.AttributeType == AttributeType.Boolean) {
				return false;
			}

			if(column.IsNeverEditable && attribute.AttributeType != AttributeType.LongText) {
				return false;
			}

			return true;
		}

		public static bool ShowOnDisplayFieldsPage(this IAttributeDefinition attributeDefinition) {
			return !IsRequiredByTheSystem(attributeDefinition) && !IsSpecialSystemAttribute(attributeDefinition) && EvaluateConfigurability(attributeDefinition);
		}

		private static bool EvaluateConfigurability(this IAttributeDefinition attributeDefinition) {
			// The && operators short-circuit, so later checks, including the recursive ones and
			// the locator lookups in EvaluateTrackingColumn, run only when earlier ones pass.
			return IsLicensed(attributeDefinition) && IsVisibleAssetType(attributeDefinition) && IsRelatedToVisibleAssetType(attributeDefinition) &&
				EvaluateVariantOf(attributeDefinition) && EvaluateJoinedBy(attributeDefinition) && EvaluateRelatedAttribute(attributeDefinition) &&
				EvaluateSystemPredicate(attributeDefinition) && EvaluateTrackingColumn(attributeDefinition);
		}

		/// <summary>
		/// Indicates whether the attribute is licensed on its own.
		/// It doesn't check whether VariantOf, JoinedBy and RelatedAttribute are licenesed.
		/// </summary>
		public static bool IsLicensed(this IAttributeDefinition attributeDefinition) {
			return attributeDefinition.IsLicensed && LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.ColumnTerm, attributeDefinition.Token));
		}

		public static bool IsVisibleAssetType(this IAttributeDefinition attributeDefinition) {
			return attributeDefinition.AssetType.IsVisible(Ambit.Global);
		}

		public static bool IsRelatedToVisibleAssetType(this IAttributeDefinition attributeDefinition) {
			return attributeDefinition.RelatedAssetType == null || attributeDefinition.RelatedAssetType.IsVisible(Ambit.Global);
		}

		private static bool EvaluateVariantOf(this IAttributeDefinition attributeDefinition) {
			// An attribute whose VariantOf is itself ends the recursion. Any other VariantOf must
			// itself be configurable.
			return ReferenceEquals(attributeDefinition.VariantOf, attributeDefinition) || attributeDefinition.VariantOf.EvaluateConfigurability();
		}

		private static bool EvaluateJoinedBy(this IAttributeDefinition attributeDefinition) {
			return attributeDefinition.LeftDefinition == null || attributeDefinition.LeftDefinition.EvaluateConfigurability();
		}

		private static bool EvaluateRelatedAttribute(this IAttributeDefinition attributeDefinition) {
			return attributeDefinition.RelatedAttribute == null || attributeDefinition.RelatedAttribute.EvaluateConfigurability();
		}

		private static bool EvaluateTrackingColumn(this IAttributeDefinition attributeDefinition) {
			var effortTrackingSettings = Locator.Resolve<IEffortTrackingSettingManager>();
			var metaModel = Locator.Resolve<IMetaModel>();

			var isPrimaryWorkitem = attributeDefinition.AssetType.Is(metaModel.GetAssetType("PrimaryWorkitem"));
			var isEffortAttribute = attributeDefinition.Name == "DetailEstimate" || attributeDefinition.Name == "ToDo";

			if(isPrimaryWorkitem) {
				if(isEffortAttribute && effortTrackingSettings.GetTrackingLevel(attributeDefinition.AssetType) == TrackingLevel.Off) {
					return false;
				}
			} else if(isEffortAttribute && effortTrackingSettings.GetTrackingLevel("Story") == TrackingLevel.Off && effortTrackingSettings.GetTrackingLevel("Defect") == TrackingLevel.Off) {
				return false;
			}

			return true;
		}

		private static bool EvaluateSystemPredicate(this IAttributeDefinition attributeDefinition) {

			string predicate;
			if(!_systemPredicates.TryGetValue(attributeDefinition.Token, out predicate)) {
				return true;
			}

			return Predicate.EvaluateToken(predicate);
		}
	}
}
