/*
 * A password reset ticket carries a user ID and a UTC expiry, signed with HMAC-SHA256. The
 * signature covers the user ID, the expiry ticks and an empty signature field. GetBytes serialises
 * the ticket with its signature, and the byte constructor parses that form. Verify rejects an
 * expired ticket, then recomputes the signature and compares it.
 */
using ElviRa.Utility;
using System;
using System.Collections;
using System.IO;

namespace ElviRa.Security
{
	public sealed class PasswordResetTicket
	{
		private readonly int _userId;
		private readonly DateTime _expiration;
		private readonly byte[] _signature;

		public PasswordResetTicket(byte[] signingKey, int userId) : this(signingKey, userId, TimeSpan.MaxValue) { }

		public PasswordResetTicket(byte[] signingKey, int userId, TimeSpan lifespan)
		{
			// TimeSpan.MaxValue means "use the default" of one day, so no ticket can ask for a
			// longer lifespan through it.
			if (lifespan == TimeSpan.MaxValue)
			{
				lifespan = new TimeSpan(1, 0, 0, 0);
			}
			_userId = userId;
			_expiration = DateTime.UtcNow.Add(lifespan);
			_signature = GenerateSignature(signingKey);
		}

		public PasswordResetTicket(byte[] binary)
		{
			try
			{
				using (MemoryStream stream = new MemoryStream(binary, false))
				using (BinaryReader binreader = new BinaryReader(stream))
				{
					_userId = binreader.ReadInt32();
					// Ticks are read back as UTC, matching the UtcNow value they were written
					// from.
					_expiration = new DateTime(binreader.ReadInt64(), DateTimeKind.Utc);
					int signaturelength = binreader.ReadByte();
					// ReadBytes returns fewer bytes without throwing when the data is cut short.
					_signature = binreader.ReadBytes(signaturelength);
				}
			}
			catch
			{
				// Any parse failure, including null input, is reported as an invalid-ticket
				// SecurityException.
				throw new SecurityException("Violation'Authentication'InvalidTicket");
			}
		}

		private byte[] GetBytes(byte[] append)
		{
			using (MemoryStream stream = new MemoryStream(1024))
			using (BinaryWriter binwriter = new BinaryWriter(stream))
			{
				binwriter.Write(_userId);
				binwriter.Write(_expiration.Ticks);
				// The length is written as one byte. A SHA-256 signature is 32 bytes, giving 4 + 8
				// + 1 + 32 = 45 bytes in all.
				binwriter.Write((byte)append.Length);
				binwriter.Write(append);
				byte[] output = new byte[stream.Length];
				// GetBuffer returns the whole internal buffer, so only stream.Length bytes are
				// copied out.
				Buffer.BlockCopy(stream.GetBuffer(), 0, output, 0, output.Length);
				return output;
			}
		}

		public byte[] GetBytes()
		{
			return GetBytes(_signature);
		}

		public bool Verify(byte[] signingkey)
		{
			if (_expiration < DateTime.UtcNow)
			{
				return false;
			}
			byte[] check = GenerateSignature(signingkey);
			return Compare.Equal(_signature, check);
		}

		private byte[] GenerateSignature(byte[] key)
		{
			byte[] binary = GetBytes(new byte[0]);
			using (System.Security.Cryptography.HMACSHA256 hmac = new System.Security.Cryptography.HMACSHA256(key))
			{
				return hmac.ComputeHash(binary);
			}
		}

		public int UserId { get { return _userId; } }
	}
}
