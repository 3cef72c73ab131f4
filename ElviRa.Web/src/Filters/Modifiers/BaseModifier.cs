/*
 * Turns a filter's loaded string value into query filter terms for one attribute definition;
 * subclasses supply only GetValue. The configured Action can be overridden by markers in the
 * value, and the value is coerced into a typed value based on the attribute definition. That typed
 * value is applied to the query (ModifyQuery), turned into a filter token (GenerateToken) or
 * offered as an initial value for new assets (ProvideInitialValues). Multi-value relations that
 * include a null Oid, and custom boolean attributes set to false, get special handling in both
 * query and token form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Settings;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Filters.Modifiers
{
	public abstract class BaseModifier : IFilterModifier
	{
		public enum ActionType
		{
			Include,
			Remove,
			Exclude,
			Exists,
			NotExists,
		}

		/// <summary>
		/// Settings passed to a modifier's constructor. CheckPolarity starts as true.
		/// </summary>
		public class Configuration
		{
			public Configuration()
			{
				CheckPolarity = true;
			}

			public string AttributeDefinitionToken { get; set; }

			public ActionType Action { get; set; }

			public string ActionToken
			{
				// A null token means Include. Any other value must be an exact ActionType member
				// name, because Enum.Parse throws on an unknown name.
				set { Action = value == null ? ActionType.Include : (ActionType) Enum.Parse(typeof(ActionType), value); }
			}

			public bool Clear { get; set; }

			public bool CheckPolarity { get; set; }

			public Func<IFilterMeta, IFilterResolver> CreateResolver { get; set; }

			public string FilterName { get; set; }
		}

		/// <summary>
		/// Holds the coercion type once it has been computed, so it is derived from the definition
		/// only once.
		/// </summary>
		private Helper.CoerceType? _coerceaction;

		protected readonly ActionType Action;

		private readonly string _definitiontoken;
		private IAttributeDefinition _definition;

		protected readonly bool Clear;

		protected Helper.CoerceType CoerceAction
		{
			// Computed on first use from Definition and then cached in the nullable field.
			get { return _coerceaction ?? (_coerceaction = Helper.GetCoerceTypeFromAttributeDefinition(Definition)).Value; }
		}

		/// <summary>
		/// Only the token, Action and Clear are copied; the attribute definition itself is looked
		/// up lazily.
		/// </summary>
		protected BaseModifier(Configuration configuration)
		{
			_definitiontoken = configuration.AttributeDefinitionToken;
			Action = configuration.Action;
			Clear = configuration.Clear;
		}

		/// <summary>
		/// Returns false when the definition cannot be found or when it does not share a root base
		/// with the term's definition. Otherwise it converts the term's values back to a string and
		/// saves that string.
		/// </summary>
		public bool TryToSave(ElviRa.QueryFilter.Term term, IFilterValueSaver saver)
		{
			var attribdef = term.Definition;
			if (Definition == null || !MatchingDefinition(attribdef, Definition)) {
				return false;
			}

			var valuestring = Helper.Decoerce(CoerceAction, Definition, term.Values);
			saver.SaveValue(valuestring);

			return true;
		}

		protected IAttributeDefinition Definition
		{
			// The lookup is cached only when it succeeds; a null result is looked up again on the
			// next access.
			get { return _definition ?? (_definition = Helper.TryAttributeDefinition(_definitiontoken)); }
		}

		protected abstract string GetValue(IFilterValueLoader loader);

		/// <summary>
		/// A value starting with the is-not prefix has that prefix removed and turns an Include
		/// into Exclude, while any other action stays as it is. A value that is exactly the single
		/// exist or not-exist operator character returns Exists or NotExists, whatever the
		/// configured action is.
		/// </summary>
		private ActionType GetResolvedAction(string filterValue, out string modifiedFilterValue)
		{
			ActionType resultFilterAction = Action;
			modifiedFilterValue = filterValue;
			if (filterValue.Length > 0 && filterValue[0] == Util.Filters.ClientRendererConfiguration.isNotPrefix) {
				if (resultFilterAction == ActionType.Include) {
					resultFilterAction = ActionType.Exclude;
				}

				modifiedFilterValue = filterValue.Substring(1);
			}
			else if (filterValue.Length == 1 && filterValue[0] == FilterContextResolver.ExistOperator) {
					return ActionType.Exists;
			}
			else if (filterValue.Length == 1 && filterValue[0] == FilterContextResolver.NotExistOperator) {
				return ActionType.NotExists;
			}

			return resultFilterAction;
		}

		/// <summary>
		/// Does nothing when the definition is missing or the value is NoFilter. Only Include and
		/// Exclude need a coerced value, so Exists and NotExists skip coercion.
		/// </summary>
		public void ModifyQuery(IQuery2 query, IFilterValueLoader loader)
		{
			var attribdef = Definition;
			if (attribdef == null) {
				return;
			}

			var filtervalue = GetValue(loader);
			if (filtervalue == FilterManager.NoFilter) {
				return;
			}

			string modifiedFilterValue;
			ActionType resultFilterAction = GetResolvedAction(filtervalue, out modifiedFilterValue);
			object value = null;
			if (resultFilterAction == ActionType.Exclude || resultFilterAction == ActionType.Include) {
				try {
					value = Helper.Coerce(CoerceAction, attribdef, modifiedFilterValue);
				}
				catch (Exception ex) {
					// The wrapped exception includes the raw value, the attribute token and the
					// coercion type, so a failed coercion can be traced.
					throw new Exception("Failed to coerce (" + modifiedFilterValue + ") for attribute (" + attribdef.Token + ") with action (" + CoerceAction.ToString() + ")", ex);
				}
			}

			// With Clear set, any existing terms for the attribute are removed first, so the new
			// term replaces them instead of being added to them.
			if (Clear) {
				query.Filter.Remove(attribdef);
			}

			ApplyFilterAction(query, query.Filter, resultFilterAction, attribdef, value);
		}

		/// <summary>
		/// Offers a value only for an Include on an attribute that is not read-only. A given
		/// attributeDefToken takes precedence over the modifier's own definition.
		/// </summary>
		public Util.Filters.FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query, IFilterValueLoader loader, string attributeDefToken)
		{
			var attribdef = attributeDefToken != null ? Helper.TryAttributeDefinition(attributeDefToken) : Definition;
			if (attribdef == null) {
				return Util.Filters.FilterInitialValuesProvider.Empty;
			}

			var filtervalue = GetValue(loader);
			if (filtervalue == FilterManager.NoFilter) {
				return Util.Filters.FilterInitialValuesProvider.Empty;
			}

			string modifiedFilterValue;
			ActionType resultFilterAction = GetResolvedAction(filtervalue, out modifiedFilterValue);
			if (resultFilterAction == ActionType.Include && (attribdef.IsReadOnly == false)) {
				try {
					object providedValue = Helper.Coerce(CoerceAction, attribdef, modifiedFilterValue);
					// A single-value attribute gets only the first element of a coerced
					// collection, wrapped again in the container type that matches CoerceAction.
					// An empty collection returns Empty.
					if (!attribdef.IsMultivalue && providedValue is ICollection) {
						ICollection collection = (ICollection)providedValue;
						IEnumerator providedValueEnumerator = collection.GetEnumerator();
						if (providedValueEnumerator.MoveNext()) {
							providedValue = providedValueEnumerator.Current;
							switch (CoerceAction) {
								case Helper.CoerceType.AssetTypeCollection:
									providedValue = new AssetTypeSelection(new[] { providedValue as IAssetType });
									break;
								case Helper.CoerceType.OidCollection:
									var oidCollection = new OidCollection();
									oidCollection.Add(providedValue as Oid);
									providedValue = oidCollection;
									break;
								case Helper.CoerceType.JsonStringArray:
									providedValue = new[] { providedValue as string };
									break;
							}
						}
						else {
						    return Util.Filters.FilterInitialValuesProvider.Empty;
						}
					}

					var providedFilterValue = new Util.Filters.AssetInitialValue { AttributeDefinition = attribdef, Value = providedValue };

					var initialValuesProvider = new Util.Filters.FilterInitialValuesProvider();
					initialValuesProvider.AddInitialValue(providedFilterValue);
					return initialValuesProvider;
				}
				catch (Exception ) {
					var notProvidedFilterValue = new Util.Filters.NoFilterInitialValue { AttributeDefinition = attribdef };
					var initialValuesProvider = new Util.Filters.FilterInitialValuesProvider();
					initialValuesProvider.InitialValueNotProvided(notProvidedFilterValue);
				}
			}

			// Reached for other actions, for read-only attributes and after a coercion failure. It
			// returns a provider that marks the attribute as having no initial value.
			return new Util.Filters.FilterInitialValuesProvider(new Util.Filters.NoFilterInitialValue { AttributeDefinition = attribdef });
		}

		public bool ProvidesContextValues()
		{
			return false;
		}

		protected void ApplyFilterAction(IQuery2 query, ElviRa.QueryFilter filter, ActionType action, IAttributeDefinition attribdef, object value)
		{
			switch (action) {
				case ActionType.Remove:
					filter.Remove(attribdef);
					break;
				case ActionType.Exclude:
					filter.Exclude(attribdef, value);
					break;
				case ActionType.Include:
					// A multi-value relation that includes a null Oid and a false custom checkbox
					// both need special handling, because including the value directly would not
					// express what the user selected.
					if (FilteringMultivalueRelationWithNullValue(attribdef, value)) {
						ApplyMultivalueFilterWithNullValues(query, attribdef, (IEnumerable<Oid>) value);
					}
					else if (IsAFalseCustomCheckBox(attribdef, value)) {
						ApplyCheckBoxFilterWithNullValues(query, attribdef, (bool) value);
					}
					else {
						filter.Include(attribdef, value);
					}
					break;
				case ActionType.Exists:
					filter.Exists(attribdef);
					break;
				case ActionType.NotExists:
					// .v1 exists step skips alphanumeric attributes.
					if (attribdef.AttributeType == AttributeType.Text) {
						query.Filter2.AddExistsTerm(false, attribdef);
					}
					else {
						filter.NotExists(attribdef);
					}
					break;
			}
		}


		/// <summary>
		/// Mirrors ModifyQuery but returns a filter token instead of changing the query, and
		/// returns "" for a missing definition, for NoFilter and for Remove. Unlike ModifyQuery, it
		/// also handles multi-value text attributes.
		/// </summary>
		public string GenerateToken(IQuery2 query, IFilterValueLoader loader)
		{
			var attribdef = Definition;
			if (attribdef == null) {
				return "";
			}

			var filtervalue = GetValue(loader);
			if (filtervalue == FilterManager.NoFilter) {
				return "";
			}

			string modifiedFilterValue;
			ActionType resultFilterAction = GetResolvedAction(filtervalue, out modifiedFilterValue);
			object value = null;
			if (resultFilterAction == ActionType.Exclude || resultFilterAction == ActionType.Include) {
				try {
					value = Helper.Coerce(CoerceAction, attribdef, modifiedFilterValue);
				}
				catch (Exception ex) {
					throw new Exception("Failed to coerce (" + modifiedFilterValue + ") for attribute (" + attribdef.Token + ") with action (" + CoerceAction.ToString() + ")", ex);
				}
			}

			switch (resultFilterAction) {
				case ActionType.Remove:
					return "";
				case ActionType.Exclude:
					return new ElviRa.QueryFilter.Term(attribdef, false, value).Token2;
				case ActionType.Include:
					if (FilteringMultivalueRelationWithNullValue(attribdef, value)) {
						return GenerateApplyMultivalueFilterWithNullValuesToken(query, attribdef, (IEnumerable<Oid>) value);
					}
					if (IsAFalseCustomCheckBox(attribdef, value)) {
						// A false custom checkbox becomes a negative term on true, the same form
						// ApplyCheckBoxFilterWithNullValues uses.
						return new ElviRa.QueryFilter.Term(attribdef, false, !(bool) value).Token2;
					}
					if (IsFilteringMultivalueText(attribdef, value)) {
						return GenerateApplyMultivalueTextFilter(query, attribdef, value);
					}
					return new ElviRa.QueryFilter.Term(attribdef, true, value).Token2;
				case ActionType.Exists:
					var existsTerm = new ElviRa.QueryFilter.Term(attribdef, true);
					existsTerm.Exists();
					return existsTerm.Token2;
				case ActionType.NotExists:
					var notExistsTerm = new ElviRa.QueryFilter.Term(attribdef, false);
					notExistsTerm.NotExists();
					return notExistsTerm.Token2;
				default:
				return "";
			}
		}

		/// <summary>
		/// Stores the value in the query's filter context under "$" plus the attribute name and
		/// builds the term on that placeholder. For example, an attribute named Tags uses "$Tags",
		/// and an existing entry is overwritten.
		/// </summary>
		private string GenerateApplyMultivalueTextFilter(IQuery2 query, IAttributeDefinition attribdef, object value)
		{
			string placeholder = "$" + attribdef.Name;
			if (query.FilterContext.Contains(placeholder)) {
				query.FilterContext[placeholder] = value;
			}
			else {
				query.FilterContext.Add(placeholder, value);
			}

			var newValue = placeholder;
			return new ElviRa.QueryFilter.Term(attribdef, true, newValue).Token2;
		}

		private bool IsFilteringMultivalueText(IAttributeDefinition attribdef, object value)
		{
			return attribdef.IsMultivalue && attribdef.AttributeType == AttributeType.Text;
		}

		protected void ApplyCheckBoxFilterWithNullValues(IQuery2 query, IAttributeDefinition attribdef, bool value)
		{
			// For a false value this excludes true instead of including false.
			query.Filter.Exclude(attribdef, !value);
		}

		protected bool IsAFalseCustomCheckBox(IAttributeDefinition attribdef, object value)
		{
			return attribdef.IsCustom && attribdef.AttributeType == AttributeType.Boolean && !(bool) value;
		}

		protected bool FilteringMultivalueRelationWithNullValue(IAttributeDefinition attribdef, object value)
		{
			// True only for a multi-value relation whose coerced value is an Oid sequence
			// containing Oid.Null.
			return attribdef.IsMultivalue && attribdef.AttributeType == AttributeType.Relation && value is IEnumerable<Oid> && ((IEnumerable<Oid>) value).Contains(Oid.Null);
		}

		/// <summary>
		/// Removes the null Oid and builds an OR of "attribute does not exist" and "equals the
		/// remaining Oids". For example, values {Null, A} give not-exists OR equals A, while {Null}
		/// alone gives only not-exists.
		/// </summary>
		protected void ApplyMultivalueFilterWithNullValues(IQuery2 query, IAttributeDefinition attribdef, IEnumerable<Oid> oids)
		{
			oids = oids.Where(oid => !oid.IsNull).ToArray();
			var orFilter = query.Filter2.Or();
			orFilter.AddExistsTerm(false, attribdef);
			if (oids.Any()) {
				orFilter.AddOperatorTerm(OpType.Equal, true, attribdef, oids);
			}
		}

		/// <summary>
		/// Builds the same OR as ApplyMultivalueFilterWithNullValues, but on a new filter object
		/// instead of the query, and returns its token.
		/// </summary>
		protected string GenerateApplyMultivalueFilterWithNullValuesToken(IQuery2 query, IAttributeDefinition attribdef, IEnumerable<Oid> oids)
		{
			oids = oids.Where(oid => !oid.IsNull).ToArray();
			var orFilter = new QueryFilter2().Or();
			orFilter.AddExistsTerm(false, attribdef);
			if (oids.Any()) {
				orFilter.AddOperatorTerm(OpType.Equal, true, attribdef, oids);
			}

			return orFilter.Token;
		}

		/// <summary>
		/// Two definitions match when they are the same reference or when their base chains lead to
		/// the same root definition.
		/// </summary>
		public static bool MatchingDefinition(IAttributeDefinition left, IAttributeDefinition right)
		{
			if (left == right) {
				return true;
			}

			var leftbase = GetAttributeDefinitionBase(left);
			var rightbase = GetAttributeDefinitionBase(right);
			if (leftbase == rightbase) {
				return true;
			}

			return false;
		}

		private static IAttributeDefinition GetAttributeDefinitionBase(IAttributeDefinition input)
		{
			while (input.Base != null) {
				input = input.Base;
			}

			return input;
		}

		/// <summary>
		/// Subclasses override this to accept terms; by default no term can be applied.
		/// </summary>
		public virtual bool CanApplyTerm(ElviRa.QueryFilter.Term term)
		{
			return false;
		}

		public virtual bool IsValid
		{
			get { return true; }
		}

		public virtual bool MutateContext
		{
			get { return false; }
		}
	}
}
