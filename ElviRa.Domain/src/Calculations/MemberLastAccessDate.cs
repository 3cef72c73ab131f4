using System;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Domain.Calculations {
    /// <summary>
    /// Exposes the latest activity access time as a date; the query stays UTC and only the value
    /// read back is converted.
    /// </summary>
    public class MemberLastAccessDate : IAttributeCalculation, ITransformCalculation, ITransformer {
        private IAttributeDefinition lastActivity;
        private UTCToLocal _toLocal;

        //NOTE: Member.LastAccessDate is only used in the member's *home* timezone.
        // the value stored in the database, and the expression that we generate,
        // is UTC, for compatability with other APIAttributes.

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            // Maximum over all activity access times, so a member with no activity yields no date.
            lastActivity = assetType.GetAttributeDefinition("Activity.AccessedAt.@MaxDate");
            _toLocal = new UTCToLocal(meta.CurrentTimeZone);
        }

        public AttributeType ResultType {
            get { return AttributeType.Date; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return ctx.GetExpression(lastActivity);
        }

        public ITransformer FromDb {
            get { return this; }
        }

        public object Transform(object input) {
            // Conversion to local time happens before truncation, so the calendar day follows the
            // current time zone rather than UTC.
            var localValue = _toLocal.Transform(input);

            // Non-DateTime results, such as a missing value, pass through unchanged.
            if (localValue is DateTime) {
                localValue = ((DateTime) localValue).Date;
            }

            return localValue;
        }
    }
}
