/*
 * Holds the policy key, the quota list and the tracking flag in readonly fields. It adds a cached
 * check for byte limits and a ToString that renders the policy back in the configuration's XML
 * shape.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElviRa.Module.ApiRateLimit.Models
{
    public class QuotaPolicy
    {
        public readonly PolicyKey PolicyKey;
        public readonly List<QuotaDefinition> Quotas;
        public readonly bool TrackAllRequests;

        private bool? _shouldTrackSize;
        /// <summary>
        /// Computed on first read and then cached. Because == binds tighter than ??, the first read
        /// returns the Any result directly, and later changes to the Quotas list do not refresh it.
        /// </summary>
        public bool ShouldTrackSize => _shouldTrackSize ?? (_shouldTrackSize = Quotas.Any(f => f.ByteLimit > 0)) == true;

        public QuotaPolicy(PolicyKey policyKey, List<QuotaDefinition> quotas, bool trackAllRequests)
        {
            PolicyKey = policyKey;
            Quotas = quotas;
            TrackAllRequests = trackAllRequests;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            // The booleans print as True or False.
            sb.AppendLine($@"<throttlePolicy trackAllRequests=""{TrackAllRequests}"" accessToken=""{PolicyKey.ByAccessToken}"">");
            sb.AppendLine("\t<quotas>");

            foreach (var quota in Quotas)
            {
                sb.Append($@"		<add duration=""{quota.PeriodDuration}""");

                // Zero limits are left out, so duration 60 with only requestLimit 100 renders as
                // <add duration="60" requestLimit="100" />.
                if (quota.RequestLimit > 0)
                    sb.Append($@" requestLimit=""{quota.RequestLimit}""");
                if (quota.ByteLimit > 0)
                    sb.Append($@" byteLimit=""{quota.ByteLimit}""");
                if (quota.TimeLimit > 0)
                    sb.Append($@" timeLimit=""{quota.TimeLimit}""");
                if (quota.ErrorLimit > 0)
                    sb.Append($@" errorLimit=""{quota.ErrorLimit}""");

                if (quota.IsWindowed)
                {
                    // Window bounds are written only for windowed quotas. utcEnd keeps its day
                    // part, so a full-day end prints as 1.00:00:00.
                    sb.Append($@" utcStart=""{quota.UtcStart:hh\:mm\:ss}""");
                    sb.Append($@" utcEnd=""{quota.UtcEnd:d\.hh\:mm\:ss}""");
                }

                sb.AppendLine(@" />");
            }

            sb.AppendLine("\t</quotas>");
            sb.AppendLine("</throttlePolicy>");

            return sb.ToString();
        }
    }
}
