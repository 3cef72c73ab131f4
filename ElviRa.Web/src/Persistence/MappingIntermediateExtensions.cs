/*
 * Lets mapping queries name attributes with lambdas such as x => x.Name instead of strings. Each
 * overload resolves the selected property to an attribute name and forwards to the string-based
 * Where, WhereNot or OrderBy.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using ElviRa.Retrieval;

namespace ElviRa.Web.Persistence
{
    public static class MappingIntermediateExtensions
    {
        /// <summary>
        /// The lambda body must be a plain member access, or the cast throws. A member marked with
        /// OidAttribute maps to ID, and one marked with AssetTypeTokenAttribute maps to AssetType.
        /// Otherwise the first name in its AttributeDefinitionAttribute is used, e.g. a property
        /// tagged with the names Name and Title resolves to Name. The member must carry one of
        /// these three attributes.
        /// </summary>
        private static string GetAttributeName<T, TVal>(Expression<Func<T, TVal>> attributeExpression)
        {
            var memberExpression = (MemberExpression)attributeExpression.Body;
            object attribute;
            var oidTokenAttr = memberExpression.Member.GetCustomAttributes(typeof(OidAttribute), false);
            if ((attribute = oidTokenAttr.FirstOrDefault()) as OidAttribute != null)
            {
                return "ID";
            }

            var assetTypeTokenAttr =
                memberExpression.Member.GetCustomAttributes(typeof(AssetTypeTokenAttribute), false);
            if ((attribute = assetTypeTokenAttr.FirstOrDefault()) as AssetTypeTokenAttribute != null)
            {
                return "AssetType";
            }

            var attr = (AttributeDefinitionAttribute)memberExpression
                .Member
                .GetCustomAttributes(typeof(AttributeDefinitionAttribute), false)
                .FirstOrDefault();

            return attr.AttributeName.First();
        }

        /// <summary>
        /// Matches a collection-valued property against one element-typed value.
        /// </summary>
        public static IMapping<T> Where<T, TVal>(this IMappingIntermediate<T> mapping, Expression<Func<T, System.Collections.Generic.IEnumerable<TVal>>> attributeExpression, TVal value)
        {
            return mapping.Where(GetAttributeName(attributeExpression), value);
        }

        public static IMapping<T> Where<T, TVal>(this IMappingIntermediate<T> mapping, Expression<Func<T, TVal>> attributeExpression, TVal value)
        {
            return mapping.Where(GetAttributeName(attributeExpression), value);
        }

        /// <summary>
        /// Passes a set of values for a single-valued property.
        /// </summary>
        public static IMapping<T> Where<T, TVal>(this IMappingIntermediate<T> mapping, Expression<Func<T, TVal>> attributeExpression, System.Collections.Generic.IEnumerable<TVal> value)
        {
            return mapping.Where(GetAttributeName(attributeExpression), value);
        }

        public static IMapping<T> WhereNot<T, TVal>(this IMappingIntermediate<T> mapping, Expression<Func<T, TVal>> attributeExpression, TVal value)
        {
            return mapping.WhereNot(GetAttributeName(attributeExpression), value);
        }

        /// <summary>
        /// Negated counterpart that takes a set of values.
        /// </summary>
        public static IMapping<T> WhereNot<T, TVal>(this IMappingIntermediate<T> mapping, Expression<Func<T, TVal>> attributeExpression, System.Collections.Generic.IEnumerable<TVal> value)
        {
            return mapping.WhereNot(GetAttributeName(attributeExpression), value);
        }

        public static IMapping<T> OrderBy<T, TVal>(this IMappingIntermediate<T> mapping, Expression<Func<T, TVal>> attributeExpression)
        {
            return mapping.OrderBy(GetAttributeName(attributeExpression));
        }

        /// <summary>
        /// Same as the single-argument OrderBy, with an explicit Order.
        /// </summary>
        public static IMapping<T> OrderBy<T, TVal>(this IMappingIntermediate<T> mapping, Expression<Func<T, TVal>> attributeExpression, Order order)
        {
            return mapping.OrderBy(GetAttributeName(attributeExpression), order);
        }
    }
}
