using System;
using System.Collections;
using System.IO;
using ElviRa.Security;
using ElviRa.Utility;

namespace ElviRa.Web.DomainServices
{
	/// <summary>
	/// Signed invitation naming the invited member and the project, sent in the invite e-mail as
	/// Base64 and checked against the application signing key when it comes back. It is built
	/// like the password reset ticket, without an expiry.
	/// </summary>
	public sealed class InvitedMemberTicket
	{
		private readonly string _memberId;
		private readonly string _projectId;
		private readonly byte[] _signature;

		public InvitedMemberTicket(string memberId, string projectId, byte[] signingKey)
		{
			_memberId = memberId;
			_projectId = projectId;
			_signature = GenerateSignature(signingKey);
		}

		public InvitedMemberTicket(byte[] binary)
		{
			try
			{
				using (MemoryStream stream = new MemoryStream(binary, false))
				using (BinaryReader binreader = new BinaryReader(stream))
				{
					_memberId = binreader.ReadString();
					_projectId = binreader.ReadString();
					int signaturelength = binreader.ReadByte();
					_signature = binreader.ReadBytes(signaturelength);
				}
			}
			catch
			{
				throw new SecurityException("Violation'Authentication'InvalidTicket");
			}
		}

		private byte[] GetBytes(byte[] append)
		{
			using (MemoryStream stream = new MemoryStream(1024))
			using (BinaryWriter binwriter = new BinaryWriter(stream))
			{
				binwriter.Write(_memberId);
				binwriter.Write(_projectId);
				binwriter.Write((byte)append.Length);
				binwriter.Write(append);
				binwriter.Flush();
				return stream.ToArray();
			}
		}

		public byte[] GetBytes()
		{
			return GetBytes(_signature);
		}

		public bool Verify(byte[] signingkey)
		{
			byte[] check = GenerateSignature(signingkey);
			return Compare.Equal(_signature, check);
		}

		private byte[] GenerateSignature(byte[] key)
		{
			return CryptoHash.MD5.ComputeHash(GetBytes(key));
		}

		public string MemberId { get { return _memberId; } }

		public string ProjectId { get { return _projectId; } }
	}
}
