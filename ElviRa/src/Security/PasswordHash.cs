/*
 * Produces and checks salted MD5 password digests. They are stored as one salt-length byte, then
 * the salt, then the digest. The computing constructors draw a random salt, and the byte-array
 * constructor parses a stored value. Matches rehashes a candidate password with the same salt.
 */
using ElviRa.Utility;
using System;
using System.Collections;
using System.Text;

namespace ElviRa.Security
{
	public class PasswordHash
	{
		private static readonly CryptoHash.SharedHashAlgorithm _hasher = CryptoHash.MD5;
		/// <summary>
		/// MD5 has 128 bits, so the digest is 16 bytes.
		/// </summary>
		private static readonly int DigestSize = _hasher.HashSize / 8;
		private readonly byte[] _digest;
		private readonly byte[] _salt;

		//Computed
		public PasswordHash(string password) : this(password, 4) { }

		//Computed
		public PasswordHash(string password, int saltsize)
		{
			if (password == null)
			{
				throw new ArgumentNullException("password", "Password cannot be null.");
			}
			if (saltsize < 0 || saltsize > 255)
			{
				throw new ArgumentOutOfRangeException("saltsize", saltsize, "Must be in the range 0-255.");
			}
			_salt = new byte[saltsize];
			V1Random.GetCryptoBytes(_salt);
			_digest = ComputeDigest(password, _salt);
		}

		//Supplied
		public PasswordHash(byte[] hash)
		{
			if (hash == null)
			{
				throw new ArgumentNullException("hash", "Hash cannot be null.");
			}
			// The first byte gives the salt length, from 0 to 255. With a 4-byte salt the stored
			// value is 1 + 4 + 16 = 21 bytes, and shorter input is rejected. Bytes after the
			// digest are ignored.
			int saltsize = hash[0];
			if (hash.Length < 1 + saltsize + DigestSize)
			{
				throw new ArgumentException("Hash length is too short.", "hash");
			}
			_salt = new byte[saltsize];
			Buffer.BlockCopy(hash, 1, _salt, 0, saltsize);
			_digest = new byte[DigestSize];
			Buffer.BlockCopy(hash, 1 + saltsize, _digest, 0, DigestSize);
		}

		public byte[] Hash
		{
			get
			{
				// The layout here must match what the byte-array constructor parses.
				byte[] binary = new byte[1 + _salt.Length + _digest.Length]; //00 SALT DIGEST
				binary[0] = (byte)_salt.Length;
				Buffer.BlockCopy(_salt, 0, binary, 1, _salt.Length);
				Buffer.BlockCopy(_digest, 0, binary, 1 + _salt.Length, _digest.Length);
				return binary;
			}
		}

		public bool Matches(string password)
		{
			byte[] check = ComputeDigest(password, _salt);
			return Compare.Equal(check, _digest);
		}

		private static byte[] ComputeDigest(string password, byte[] salt)
		{
			// Hashes the password's UTF-16 bytes followed by the salt. A null password throws from
			// GetByteCount.
			int count = Encoding.Unicode.GetByteCount(password);
			byte[] digestsource = new byte[count + salt.Length];
			Encoding.Unicode.GetBytes(password, 0, password.Length, digestsource, 0);
			Buffer.BlockCopy(salt, 0, digestsource, count, salt.Length);
			return _hasher.ComputeHash(digestsource);
		}
	}
}
