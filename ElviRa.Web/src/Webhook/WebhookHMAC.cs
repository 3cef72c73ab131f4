/*
 * Computes HMAC digests with any HMAC type that has a parameterless constructor. The string
 * overload encodes both message and secret as UTF-16 little-endian, and a null or empty secret
 * becomes an empty key. The byte overload uses its inputs as given.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ElviRa.Web.Webhook
{
    public class WebhookHMAC
    {
        public static byte[] CreateToken<THmac>(string message, string secret)
            where THmac : HMAC, new()
        {
            var encoding = new UnicodeEncoding();
            var secretBytes = encoding.GetBytes(string.IsNullOrEmpty(secret) ? String.Empty : secret);
            // A null message makes GetBytes throw ArgumentNullException.
            var messageBytes = encoding.GetBytes(message);

            using (THmac hmac = new THmac())
            {
                hmac.Key = secretBytes;
                return hmac.ComputeHash(messageBytes);
            }
        }

        public static byte[] CreateToken<THmac>(byte[] message, byte[] secret)
            where THmac : HMAC, new()
        {
            using (THmac hmac = new THmac())
            {
                hmac.Key = secret;
                return hmac.ComputeHash(message);
            }
        }
    }
}
