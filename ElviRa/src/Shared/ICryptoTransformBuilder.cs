/*
 * Supplies .NET ICryptoTransform objects: the encryptor takes no cipher choice, while the
 * decryptor is picked by CryptoType.
 */
using System.Security.Cryptography;
using ElviRa.SystemConfig;

namespace ElviRa.Shared
{
	public interface ICryptoTransformBuilder
	{
		ICryptoTransform GetEncryptor();
		ICryptoTransform GetDecryptor(CryptoType cryptoType);
	}
}
