/*
 * Compares one attribute of the argument asset with a configured value, using the operator in
 * "Test". The attribute comes from NeededAttributes, which callers can read to know what to load.
 * The "Value" setting is coerced by the attribute definition, optionally after a lookup in the
 * filter context. Ordering tests work only on numeric and date attributes; equality tests defer to
 * the base CompareValues.
 */
using System;
using StringExtensions = ElviRa.Utility.Extensions.StringExtensions;

namespace ElviRa.Web.Predicates 
{
	public class AttributeValuePredicate : Predicate {
		AttributeSelection _neededattribs;
		/// <summary>
		/// Resolved once. "AttributeDefinition" wins; otherwise the validator attribute of the
		/// operation named in "Operation" is used. If neither is set, the selection stays empty.
		/// </summary>
		public override AttributeSelection NeededAttributes 
		{
			get { 
				if(_neededattribs == null) 
				{
					_neededattribs = new AttributeSelection();
					IAttributeDefinition attribDef = null;
					string name = Config["AttributeDefinition"].Value;
					if(name != null) 
					{
						attribDef = Meta.GetAttributeDefinition(name);
					} 
					else 
					{
						string opname = Config["Operation"].Value;
						if(opname != null) 
						{
							attribDef = Meta.GetOperation(opname).ValidatorAttribute;
						}
					}

					if(attribDef != null) 
					{
						_neededattribs.Add(attribDef);
					}
				}
				return _neededattribs;
			}
		}
	
		public override bool Evaluate(PredicateArguments args)
		{
			Asset assetInstance = args.Asset;
			if(assetInstance == null) 
			{
				return false;
			}

			string test = Config["Test"].Value;

			IAttributeDefinition def = NeededAttributes[0];
			IAttribute attrib = assetInstance.GetAttribute(def);
			if(attrib == null) 
			{
				throw new Exception("AttributeValuePredicate(" + Config.Name + ") asset is missing attribute for '" + def.Token + "'.");
			}

			string value = Config["Value"].Value;

			object coerced = CoerceValue(args, def, value);

			// Multivalue attributes give their whole value list to "=" and "!=". A relation list
			// therefore passes "=" when it contains the coerced Oid.
			object active = (def.IsMultivalue) ? attrib.Values : attrib.Value;
			// The configured value is the left operand of the ordering tests. With Test "<", Value
			// "5" and an attribute of 8, IsLessThan checks 5 < 8 and returns true. Unknown test
			// strings return false.
			switch(test) 
			{
				case "<":
					return IsLessThan(def.AttributeType,coerced,attrib.Value);
				case "<=":
					return IsLessThanOrEqual(def.AttributeType,coerced,attrib.Value);
				case ">":
					return IsGreaterThan(def.AttributeType,coerced,attrib.Value);
				case ">=":
					return IsGreaterThanOrEqual(def.AttributeType,coerced,attrib.Value);
				case "=":
					return CompareValues(def.AttributeType, active, coerced);
				case "!=":
					return !CompareValues(def.AttributeType, active, coerced);
				default:
					return false;
			}
		}

		/// <summary>
		/// A value starting with "$" is used, "$" included, as a key into args.Context. For
		/// example, "$Scope" reads Context["$Scope"] and coerces the result. Other values are
		/// coerced as literal text.
		/// </summary>
		protected virtual object CoerceValue(PredicateArguments args, IAttributeDefinition def, string value)
		{
			if(StringExtensions.StartsWithOrdinal(value, "$")) 
			{
				return def.Coerce(args.Context[value]);
			}
			return def.Coerce(value);
		}

		/// <summary>
		/// Numbers are compared as doubles and dates as DateTime values. Any other attribute type
		/// yields false; the three methods below follow the same rule.
		/// </summary>
		private bool IsLessThan(AttributeType type, object _a, object _b)
		{
			switch(type) 
			{
				case AttributeType.Numeric:
					DB.Real ra = new DB.Real(_a);
					DB.Real rb = new DB.Real(_b);
					return ra.ToDouble() < rb.ToDouble();

				case AttributeType.Date:
					DB.DateTime da = new DB.DateTime(_a);
					DB.DateTime db = new DB.DateTime(_b);
					return da.ToDateTime() < db.ToDateTime();
			}
			return false;
		}

		private bool IsGreaterThan(AttributeType type, object _a, object _b)
		{
			switch(type) 
			{
				case AttributeType.Numeric:
					DB.Real ra = new DB.Real(_a);
					DB.Real rb = new DB.Real(_b);
					return ra.ToDouble() > rb.ToDouble();

				case AttributeType.Date:
					DB.DateTime da = new DB.DateTime(_a);
					DB.DateTime db = new DB.DateTime(_b);
					return da.ToDateTime() > db.ToDateTime();
			}
			return false;
		}

		private bool IsLessThanOrEqual(AttributeType type, object _a, object _b)
		{
			switch(type) 
			{
				case AttributeType.Numeric:
					DB.Real ra = new DB.Real(_a);
					DB.Real rb = new DB.Real(_b);
					return ra.ToDouble() <= rb.ToDouble();

				case AttributeType.Date:
					DB.DateTime da = new DB.DateTime(_a);
					DB.DateTime db = new DB.DateTime(_b);
					return da.ToDateTime() <= db.ToDateTime();
			}
			return false;
		}

		private bool IsGreaterThanOrEqual(AttributeType type, object _a, object _b)
		{
			switch(type) 
			{
				case AttributeType.Numeric:
					DB.Real ra = new DB.Real(_a);
					DB.Real rb = new DB.Real(_b);
					return ra.ToDouble() >= rb.ToDouble();

				case AttributeType.Date:
					DB.DateTime da = new DB.DateTime(_a);
					DB.DateTime db = new DB.DateTime(_b);
					return da.ToDateTime() >= db.ToDateTime();
			}
			return false;
		}
	} // end of public class AttributeValuePredicate : Predicate
} // end of namespace ElviRa.Web.Predicates
