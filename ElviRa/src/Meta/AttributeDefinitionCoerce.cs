/*
 * Converts a raw attribute value into the form its attribute type expects, with Coerce choosing
 * either a DB wrapper's Value or a per-type helper. A null input is first replaced by DB.Null, so
 * the branches and helpers test only for DB.Null. For relations, Coerce passes the related asset
 * type and meta model to CoerceOid and then checks the resulting OID against that asset type.
 */
using System;
using System.IO;
using NewRelic.Api.Agent;
using ElviRa.Data;

namespace ElviRa.Meta
{
    public class AttributeDefinitionCoerce
    {
        [Trace]
        public static object Coerce(object value, AttributeType attributeType, IAssetType relatedAssetType, IMetaModel metaModel)
        {
            value = value ?? DB.Null;

            switch (attributeType)
            {
                case AttributeType.Boolean:
                    return new DB.Bit(value).Value;

                case AttributeType.Numeric:
                    return new DB.Real(value).Value;

                case AttributeType.Date:
                    return new DB.DateTime(value).Value;

                case AttributeType.Duration:
                    // An int is read as minutes, so 90 becomes a Duration of 90 minutes; any other
                    // non-null value is cast to string and parsed.
                    if(value == DB.Null || value is Duration)
                        return value;
                    else if (value is int)
                        return new Duration((int)value, Duration.Unit.Minute);
                    else
                        return Duration.Parse((string)value);

                case AttributeType.Text:
                case AttributeType.Password:
                case AttributeType.LocalizerTag:
                    return new DB.Str(value).Value;

                case AttributeType.LongText:
                    return CoerceLongText(value);

                case AttributeType.Relation:
                    Oid oid = CoerceOid(value, relatedAssetType, metaModel);
                    // A null OID skips the type check; a non-null OID must satisfy Is against the
                    // related asset type, or an OidException carrying its token is raised.
                    if(relatedAssetType != null && !oid.IsNull && !oid.AssetType.Is(relatedAssetType))
                        throw new OidException("Wrong OID AssetType", oid.Token);
                    return oid;

                case AttributeType.Rank:
                    // Existing Rank values and DB.Null pass through; anything else is wrapped by
                    // the Rank constructor.
                    return value is Rank || value == DB.Null ? value : new Rank(value);

                case AttributeType.AssetType:
                    return CoerceAssetType(value, metaModel);

                case AttributeType.Opaque:
                    // Opaque values are returned untouched, so a null input comes back as DB.Null.
                    return value;

                case AttributeType.State:
                    return CoerceState(value);

                case AttributeType.Blob:
                    return CoerceBlob(value);

                case AttributeType.LongInt:
                    return new DB.BigInt(value).Value;
                case AttributeType.Guid:
                    return CoerceGuid(value);

                default:
                    throw new MetaException("Unsupported AttributeType ", attributeType.ToString());
            }
        }
        /// <summary>
        /// Accepts an existing Guid, DB.Null, or a string that Guid.Parse understands; any other
        /// type raises ArgumentTypeException.
        /// </summary>
        private static object CoerceGuid(object value) {
            if (value is Guid) return value;
            if (value == DB.Null) return value;
            if (value is string str) {
                return Guid.Parse(str);
            }
            throw new ArgumentTypeException("value");
        }

        private static object CoerceLongText(object value)
        {
            // A LongString is kept as is; any other input, DB.Null included, is converted through
            // DB.Str.
            if(value is LongString)
                return value;
            return new DB.Str(value).Value;
        }

        private static object CoerceBlob(object value)
        {
            if(value == DB.Null)
                return value;

            if(value is Blob)
                return value;

            if(value is Stream)
                return new StreamBlob((Stream) value);

            // A string is read as Base64 text and wrapped as an in-memory blob stream.
            if (value is string)
                return new StreamBlob(new MemoryStream(Decode((string) value)));

            throw new ArgumentTypeException("value");
        }

        /// <summary>
        /// Reports bad Base64 as ArgumentOutOfRangeException instead of the FormatException that
        /// Convert raises.
        /// </summary>
        private static byte[] Decode(string value)
        {
            try
            {
                return Convert.FromBase64String(value);
            }
            catch(FormatException)
            {
            }

            throw new ArgumentOutOfRangeException("value");
        }

        /// <summary>
        /// Checks run in this order: DB.Null, an AssetState, any other enum cast to byte, a byte,
        /// and then the value's text.
        /// </summary>
        private static object CoerceState(object value)
        {
            if(value == DB.Null)
                return value;
            if(value is AssetState)
                return (AssetState) value;

            if(value is Enum)
                return (byte) value;

            Type type = typeof(AssetState);

            if(value is byte byteValue)
            {
                // A byte that names an AssetState member becomes that member; an undefined byte
                // stays a plain byte.
                if(Enum.IsDefined(type, byteValue))
                    return Enum.ToObject(type, byteValue);
                return byteValue;
            }

            string s = value.ToString();
            // The literal text NULL is treated as a database null.
            if(s == "NULL")
                return DB.Null;

            try
            {
                // Enum.Parse accepts member names in any letter case; text it rejects is parsed as
                // a byte, and byte.Parse throws if that fails too.
                return Enum.Parse(type, s, true);
            }
            catch
            {
            }

            return byte.Parse(s);
        }

        private static Oid CoerceOid(object value, IAssetType relatedAssetType, IMetaModel metaModel)
        {
            if(value is Oid)
                return (Oid) value;

            if(value == DB.Null)
                return Oid.Null;

            // Trailing whitespace is trimmed before the token is parsed.
            if(value is string)
                return Oid.FromToken(((string) value).TrimEnd(), metaModel);

            // Plain numbers are taken as IDs of the related asset type; a long outside the int
            // range makes Convert.ToInt32 throw OverflowException.
            if (value is int intValue)
                return new Oid(relatedAssetType, intValue);

            if (value is long longValue)
                return new Oid(relatedAssetType, Convert.ToInt32(longValue));

            // As a last attempt, the value's text is parsed as a token, and any failure is
            // reported as an OidException carrying that text.
            string s = value.ToString();
            try
            {
                return Oid.FromToken(s, metaModel);
            }
            catch
            {
            }

            throw new OidException("Object is not convertible to an OID", s);
        }

        private static object CoerceAssetType(object value, IMetaModel metaModel)
        {
            if(value == DB.Null)
                return value;

            if(value is IAssetType)
                return value;

            // Strings are resolved by name through the meta model.
            if(value is string)
                return metaModel.GetAssetType((string) value);

            throw new MetaException("Object is not convertible to an AssetType", value.ToString());
        }
    }
}
