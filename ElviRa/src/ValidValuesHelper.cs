/*
 * Builds filter strings for the valid and quick values of an attribute by filling in an asset's
 * own values. A "$name" token in the filter text is replaced with that attribute's values, and a
 * bare "$" is replaced with the asset's oid. When the asset is new (a null oid or no asset) and a
 * separate filter exists for new assets, that filter is used instead. The "2" variants parse a
 * structured clause format, and the needed-attributes methods list which attributes a filter
 * refers to so they can be loaded first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ElviRa.Utility.Extensions;

namespace ElviRa
{
    public static class ValidValuesHelper
    {
        /// <summary>
        /// Presents an asset as a string lookup for the "$name" substitution.
        /// </summary>
        private class AssetValueMap : IMap<string, string>
    {
        private readonly Asset _asset;

        public AssetValueMap(Asset asset)
        {
            _asset = asset;
        }

        public string this[string key]
        {
            get
            {
                // The empty key, from a bare "$", gives the asset's oid token.
                if (key.IsBlank())
                {
                    return _asset.Oid.Token;
                }

                // Several values are joined with commas; an unknown attribute throws
                // KeyNotFoundException rather than giving an empty string.
                var attribute = _asset.GetAttribute(key);

                return attribute != null 
                    ? attribute.Values
                               .Cast<object>()
                               .Select(value => value.ToString())
                               .Join(",") 
                    : throw new KeyNotFoundException(key);
            }
        }
    }
        
        
    public static string GetValidValuesFilter(Asset asset, IAttributeDefinition attribDef)
        {
            return GetValidValuesFilter(new AssetValueMap(asset), attribDef);
        }

        public static string GetValidValuesFilter(IMap<string,string> asset, IAttributeDefinition attribDef)
        {
            // A new asset is detected when the empty key gives the null oid token; only then is
            // NewValidValuesFilter preferred, and only if it is set.
            var token = (asset == null || asset[""] == Oid.Null.Token) && attribDef.NewValidValuesFilter != null 
                    ? attribDef.NewValidValuesFilter 
                    : attribDef.ValidValuesFilter;
            return _GetValuesFilter(token, asset);
        }

        public static string GetQuickValuesFilter(Asset asset, IAttributeDefinition attribdef)
        {
            var token = (asset == null || asset.Oid.IsNull) && attribdef.NewQuickValuesFilter != null 
                ? attribdef.NewQuickValuesFilter 
                : attribdef.QuickValuesFilter;
            return _GetValuesFilter(token, new AssetValueMap(asset));
        }

        public static string GetValidValuesFilter2(Asset asset, IAttributeDefinition attribdef)
        {
            var token = (asset == null || asset.Oid.IsNull) && attribdef.NewValidValuesFilter != null 
                ? attribdef.NewValidValuesFilter 
                : attribdef.ValidValuesFilter;
            return _GetValuesFilter2(asset, attribdef, token, "ValidValuesFilter2");
        }

        public static string GetQuickValuesFilter2(Asset asset, IAttributeDefinition attribdef)
        {
            var token = (asset == null || asset.Oid.IsNull) && attribdef.NewQuickValuesFilter != null 
                ? attribdef.NewQuickValuesFilter 
                : attribdef.QuickValuesFilter;
            return _GetValuesFilter2(asset, attribdef, token, "QuickValuesFilter2");
        }

        public static AttributeSelection GetValidValuesNeededAttributes(this IAttributeDefinition relation)
        {
            return _GetValuesNeededAttributes(relation, relation.ValidValuesFilter);
        }

        public static AttributeSelection GetQuickValuesNeededAttributes(IAttributeDefinition relation)
        {
            return _GetValuesNeededAttributes(relation, relation.QuickValuesFilter);
        }

        public static string GetValuesFilter(Asset asset, IAttributeDefinition attribDef, string token)
        {
            return _GetValuesFilter(token, new AssetValueMap(asset));
        }

        /// <summary>
        /// A null token gives an empty string. For example, "Scope=$Scope" with Scope holding
        /// Scope:5 becomes "Scope=Scope:5".
        /// </summary>
        private static string _GetValuesFilter(string token, IMap<string,string> map)
        {
            if (token == null)
            {
                return string.Empty;
            }
            var exp = new Regex(@"\$(\w*)", RegexOptions.Compiled);
            return exp.Replace(token, match => map[match.Groups[1].Value]);
        }

        /// <summary>
        /// The token holds clauses separated by '|', each being "Type.Attr,op,mod1,mod2...". The
        /// output joins clauses with ';' as the attribute name, the operator, and then the quoted
        /// modifiers separated by commas. For example, "X.Status,=,$Status,Done" with Status
        /// holding A gives "Status='A','Done'".
        /// </summary>
        private static string _GetValuesFilter2(Asset asset, IAttributeDefinition attribdef, string token, string source)
        {
            if (token == null)
            {
                return string.Empty;
            }
            var result = new StringBuilder();
            var first = true;
            foreach (var clause in token.Split('|'))
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    result.Append(";");
                }
                var fields = clause.Split(',');
                var relation = fields[0];
                // Drops everything up to the first '.'; with no dot IndexOf gives -1, so the whole
                // field is kept.
                var relAttrib = relation.Substring(relation.IndexOf('.') + 1);
                // Each clause needs at least a relation and an operator field.
                var comparisonOperator = fields[1];
                result.Append(relAttrib).Append(comparisonOperator);
                var firstModifierSeen = false;
                for (var i = 2; i < fields.Length; i++)
                {
                    var modifier = fields[i];
                    if (modifier.StartsWith("$"))
                    {
                        if (asset == null)
                        {
                            throw new ArgumentException(string.Format("{1} for {0} cannot generate with null asset",
                                attribdef.Token, source));
                        }
                        IEnumerable values;
                        var attribName = modifier.Substring(1);
                        if (attribName.Length > 0)
                        {
                            var attrib = asset.AssetType.GetAttributeDefinition(attribName);
                            var attribVal = asset.GetAttribute(attrib);
                            if (attribVal == null)
                            {
                                throw new ArgumentException(string.Format(
                                    "{2} for {0} cannot generate with missing attribute {1}", attribdef.Token,
                                    attrib.Token, source));
                            }
                            values = attribVal.Values;
                        }
                        else
                        {
                            // A bare "$" stands for the asset's own oid.
                            values = new[] { asset.Oid };
                        }
                        // A multi-value attribute adds one quoted entry per value, and an empty
                        // one adds nothing.
                        foreach (var value in values)
                        {
                            if (firstModifierSeen)
                            {
                                result.Append(',');
                            }
                            else
                            {
                                firstModifierSeen = true;
                            }
                            result.Append('\'').Append(value).Append('\'');
                        }
                    }
                    else
                    {
                        if (firstModifierSeen)
                        {
                            result.Append(',');
                        }
                        else
                        {
                            firstModifierSeen = true;
                        }
                        // Literal modifiers are quoted as written, without escaping.
                        result.Append('\'').Append(modifier).Append('\'');
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Names are resolved on the relation attribute's owning asset type, which is the asset
        /// whose values are substituted in.
        /// </summary>
        private static AttributeSelection _GetValuesNeededAttributes(IAttributeDefinition relation, string token)
        {
            return token.IsBlank() 
                       ? new AttributeSelection() 
                       : new AttributeSelection(ExtractAttributeNames(token).Select(key => relation.AssetType.GetAttributeDefinition(key)));
        }

        /// <summary>
        /// A bare "$" yields no name because start equals end.
        /// </summary>
        private static IEnumerable<string> ExtractAttributeNames(string token)
        {
            var start = token.IndexOf('$');
            while (start >= 0)
            {
                // Shift start to beginning of key
                start++;
                // Check for end
                var end = start;
                // Letters, digits and underscores count, so "$Due_Date" yields "Due_Date", like the \w regex
                // used for substitution.
                while (end < token.Length && (char.IsLetterOrDigit(token[end]) || token[end] == '_'))
                {
                    end++;
                }
                // Yield key
                if (start < end)
                {
                    yield return token.Substring(start, end - start);
                }
                // Searching again from the end of the name avoids rescanning it.
                start = token.IndexOf('$', end);
            }
        }
    }
}
