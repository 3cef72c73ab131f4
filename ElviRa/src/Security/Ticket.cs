/*
 * Holds a login ticket's member number, principal and UTC expiry, plus a signature that is an MD5
 * hash over those fields serialized together with the identity's UTF-8 bytes and the signing key.
 * The issuing constructor signs at once. ToBinary writes the fields and the signature, and the
 * byte-array constructor reads that same layout back. Verify checks expiry, then recomputes the
 * signature from the identity and key it is given and compares.
 */
using ElviRa.Utility;
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace ElviRa.Security
{
	/// <summary>
	/// Login ticket issued by an IAuthenticator: member, principal and expiry, signed with the
	/// authenticator's identity and key. Laid out like PasswordResetTicket.
	/// </summary>
	public sealed class Ticket
	{
		private readonly int _memberId;
		private readonly string _principal;
		private readonly DateTime _expiration;
		private readonly byte[] _signature;

		public Ticket(string identity, int memberId, string principal, TimeSpan lifespan, byte[] signingKey)
		{
			_memberId = memberId;
			_principal = principal ?? string.Empty;
			// TimeSpan.MaxValue means the ticket never expires, because adding it to UtcNow would
			// overflow DateTime.
			_expiration = lifespan == TimeSpan.MaxValue ? DateTime.MaxValue : DateTime.UtcNow.Add(lifespan);
			// Must come last: GenerateSignature serializes the fields already set.
			_signature = GenerateSignature(identity, signingKey);
		}

		public Ticket(byte[] binary)
		{
			try
			{
				using (MemoryStream stream = new MemoryStream(binary, false))
				using (BinaryReader binreader = new BinaryReader(stream))
				{
					_memberId = binreader.ReadInt32();
					_principal = binreader.ReadString();
					_expiration = new DateTime(binreader.ReadInt64(), DateTimeKind.Utc);
					// A single length byte; an MD5 signature is 16 bytes.
					int signaturelength = binreader.ReadByte();
					_signature = binreader.ReadBytes(signaturelength);
				}
			}
			catch
			{
				// Truncated or malformed input of any kind ends in this same exception.
				throw new SecurityException("Violation'Authentication'InvalidTicket");
			}
		}

		private byte[] GetBytes(byte[] append)
		{
			using (MemoryStream stream = new MemoryStream(1024))
			using (BinaryWriter binwriter = new BinaryWriter(stream))
			{
				binwriter.Write(_memberId);
				binwriter.Write(_principal);
				binwriter.Write(_expiration.Ticks);
				binwriter.Write((byte)append.Length);
				binwriter.Write(append);
				binwriter.Flush();
				byte[] output = new byte[stream.Length];
				// GetBuffer exposes the whole internal buffer (capacity 1024), so only
				// stream.Length bytes are copied.
				Buffer.BlockCopy(stream.GetBuffer(), 0, output, 0, output.Length);
				return output;
			}
		}

		public byte[] ToBinary()
		{
			return GetBytes(_signature);
		}

		public bool Verify(string identity, byte[] signingkey)
		{
			// An expired ticket fails before its signature is checked.
			if (_expiration < DateTime.UtcNow)
			{
				return false;
			}
			byte[] check = GenerateSignature(identity, signingkey);
			return Compare.Equal(_signature, check);
		}

		private byte[] GenerateSignature(string identity, byte[] key)
		{
			byte[] id = Encoding.UTF8.GetBytes(identity ?? string.Empty);
			byte[] salted = new byte[id.Length + key.Length];
			Buffer.BlockCopy(id, 0, salted, 0, id.Length);
			Buffer.BlockCopy(key, 0, salted, id.Length, key.Length);
			return CryptoHash.MD5.ComputeHash(GetBytes(salted));
		}

		public int MemberID { get { return _memberId; } }

		public string Principal { get { return _principal; } }

		public DateTime Expires { get { return _expiration; } }
	}
}
