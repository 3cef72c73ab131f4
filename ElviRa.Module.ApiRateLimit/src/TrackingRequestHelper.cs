/*
 * Derives a RequestIdentity from an HTTP request. It finds the client IP by walking REMOTE_ADDR
 * and then X-Forwarded-For outward past trusted forwarders, and it takes the bearer Authorization
 * value as the token. The forwarder and reserved ranges come from the constructor. It also hashes
 * tokens into short surrogate identities and formats messages for windowed quotas, whose full-day
 * default bounds it defines.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using NetTools;
using ElviRa.Module.ApiRateLimit.Models;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using static ElviRa.Utility.Extensions.IEnumerableExtensions;
using static ElviRa.Utility.Extensions.StringExtensions;

namespace ElviRa.Module.ApiRateLimit
{
    public class TrackingRequestHelper
    {
        private const int TruncatedHashLength = 16;
        /// <summary>
        /// Used when the forwarded-for header is absent, so the split yields no entries.
        /// </summary>
        private static readonly string[] EMPTY = new string[]{};
        /// <summary>
        /// Shared with QuotaDefinition and IsWindowed; they match the configuration defaults
        /// 00:00:00 and 1.00:00:00.
        /// </summary>
        public static TimeSpan UtcStartDefault = TimeSpan.Zero;
        public static TimeSpan UtcEndDefault = TimeSpan.FromDays(1);

        private readonly IEnumerable<IPAddressRange> _trustedForwarders;
        private readonly IEnumerable<IPAddressRange> _reservedIps;

        public TrackingRequestHelper(IEnumerable<IPAddressRange> trustedForwarders, IEnumerable<IPAddressRange> reservedIps)
        {
            _trustedForwarders = trustedForwarders;
            _reservedIps = reservedIps;
        }

        public string GetSurrogateIdentity(string token)
        {
            // Only the first 16 bytes are kept, so the Base64 result is always 24 characters
            // ending in "=="; a null token throws in GetBytes.
            var computedHash = CryptoHash.SHA256.ComputeHash(Encoding.UTF8.GetBytes(token));
            var truncatedHash = new byte[TruncatedHashLength];
            Array.Copy(computedHash, truncatedHash, TruncatedHashLength);
            return Convert.ToBase64String(truncatedHash);
        }

        public RequestIdentity GetRequestIdentity(HttpRequestBase request)
        {
            // The whole header value, prefix included, becomes the token. A missing header, or no
            // Bearer value, gives an empty string.
            return new RequestIdentity
            {
                ClientIp = GetUserIP(request),
                AccessToken = (request.Headers.AllKeys.Contains("Authorization")
                    ? request.Headers.GetValues("Authorization").FirstOrDefault(v => v.StartsWithIgnoringCase("Bearer "))
                    : "") ?? ""
            };
        }

        private string GetUserIP(HttpRequestBase request)
        {
            var remoteAddr = request.ServerVariables["REMOTE_ADDR"];
            // Each proxy appends to one comma-separated header value: "client, proxy1, proxy2".
            var xForwardForSet = (request.ServerVariables.GetValues("HTTP_X_FORWARDED_FOR") ?? EMPTY)
                .SelectMany(value => value.Split(',')).ToArray();

            // For example, if REMOTE_ADDR is trusted proxy P2 and the header is "A, P1" with P1
            // trusted, the walk checks P2, then P1, then A, and returns A.
            var ipAddress = IPAddresses(xForwardForSet, remoteAddr)
                .FirstOrDefault(ipAddress => !IsTrustedForwarder(ipAddress));

            string realIP;
            // If no address is untrusted, or the client falls inside a reserved range, the result
            // is an empty string.
            if (ipAddress == null || IsReserved(ipAddress)) realIP = "";
            else realIP = ipAddress.ToString();

            return realIP;
        }

        private IEnumerable<IPAddress> IPAddresses(string[] forwardedFor, string remoteAddr)
        {
            var ip = ParseIPAddress(remoteAddr);
            // The sequence is lazy and nearest hop first. An unparseable REMOTE_ADDR ends it at
            // once, and an unparseable forwarded entry ends it there, so nothing to its left is
            // considered.
            if (ip == null) yield break;
            yield return ip;

            for (var i = forwardedFor.Length - 1; i >= 0; --i)
            {
                var address = ParseIPAddress(forwardedFor[i]);
                if (address == null) yield break;
                yield return address;
            }
        }

        private IPAddress ParseIPAddress(string ip)
        {
            // Trim removes the spaces left by splitting on commas. When parsing fails, TryParse
            // leaves ipAddress null.
            IPAddress.TryParse(ip.Trim(), out var ipAddress);
            return ipAddress;
        }

        private bool IsTrustedForwarder(IPAddress ipAddress)
        {
            return _trustedForwarders.Any(f => f.Contains(ipAddress));
        }

        private bool IsReserved(IPAddress ipAddress)
        {
            return _reservedIps.Any(f => f.Contains(ipAddress));
        }

        public static string WindowedResponseMessageFormatter(TimeSpan utcStart, TimeSpan utcEnd, string responseMessage)
        {
            // hh would print a full day as 00, so the default end is shown as 24:00:00 instead.
            var utcEndDisplay = utcEnd == UtcEndDefault ? "24:00:00" : $@"{utcEnd:hh\:mm\:ss}";
            return $@"Windowed (from:{utcStart:hh\:mm\:ss} UTC to:{utcEndDisplay} UTC) {responseMessage}";
        }
    }
}
