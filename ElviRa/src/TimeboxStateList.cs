/*
 * Maps fixed state keys to the state oids that mark a timebox as future, active or closed. Each
 * property parses its token against the meta model on every access, so nothing is cached.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa
{
    public class TimeboxStateList
    {
        private readonly IMetaModel _meta;
        public const string ClosedKey = "CLSD";
        public const string ActiveKey = "ACTV";
        public const string FutureKey = "FUTR";

        public Oid Closed => Oid.FromToken("State:102", _meta);

        public Oid Active => Oid.FromToken("State:101", _meta);

        public Oid Future => Oid.FromToken("State:100", _meta);

        public TimeboxStateList(IMetaModel meta)
        {
            _meta = meta;
        }

        /// <summary>
        /// An unknown key, including null, gives Oid.Null instead of throwing.
        /// </summary>
        public Oid this[string key]
        {
            get
            {
                switch (key)
                {
                    case FutureKey:
                        return Future;
                    case ActiveKey:
                        return Active;
                    case ClosedKey:
                        return Closed;
                    default:
                        return Oid.Null;
                }
            }
        }

        /// <summary>
        /// A fixed-length ANSI literal of the closed key, shared for use in relational expressions.
        /// </summary>
        public static readonly Expression ClosedKeyExpression = Expression.Literal(ClosedKey, DbType.AnsiStringFixedLength);
    }
}
