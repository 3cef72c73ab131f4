/*
 * Exception hierarchy rooted at V1Exception, which itself derives from ApplicationException. Most
 * types only forward a message and an inner exception, while several build fixed message strings
 * from their inputs. MultipleException wraps several exceptions and enumerates them.
 * IdeasCommunicationException captures the HTTP response body of a failed web request for
 * ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using ElviRa.Utility.Extensions;

namespace ElviRa
{
	public class V1DebugException : V1Exception
	{
		public V1DebugException(string message) : base(message) { }
		public V1DebugException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class V1Exception : ApplicationException
	{
		public V1Exception(string message) : base(message) { }
		public V1Exception(string message, Exception innerException) : base(message, innerException) { }
	}

	public class OidException : V1Exception
	{
		public OidException(string message, string token) : this(message, token, null) { }
		/// <summary>
		/// The token is appended after a colon: ("Bad oid", "Story:5") gives "Bad oid: Story:5".
		/// </summary>
		public OidException(string message, string token, Exception inner) : this(message + ": " + token, inner) { }
		public OidException(string message) : base(message, null) { }
		public OidException(string message, Exception inner) : base(message, inner) { }
	}
	
	public class MetaException : V1Exception
	{
		public MetaException(string message, string token) : this(message, token, null) { }
		/// <summary>
		/// Same message format as OidException: the message, a colon, then the token.
		/// </summary>
		public MetaException(string message, string token, Exception inner) : this(message + ": " + token, inner) { }
		public MetaException(string message) : base(message, null) { }
		public MetaException(string message, Exception inner) : base(message, inner) { }
	}

	public class MetaLoadException : V1Exception
	{
		public MetaLoadException(string message) : base(message, null) { }
		public MetaLoadException(string message, Exception inner) : base(message, inner) { }
	}

	public class DataException : V1Exception, ILocalizerSafeException
	{
		public DataException(string message) : base(message) { }
		public DataException(string message, Exception inner) : base(message, inner) { }
	}

	public class AsseInitializationException : V1Exception
	{
		public AsseInitializationException(string message) : base(message) { }
		public AsseInitializationException(string message, Exception inner) : base(message, inner) { }
	}

	public class RequiredAttributeMissingException : DataException
	{
		/// <summary>
		/// The message is a fixed prefix plus the display name; both inputs are also kept as
		/// properties.
		/// </summary>
		public RequiredAttributeMissingException(string attributeDisplayName, string destinationAssetType)
			: base("Violation'Required'" + attributeDisplayName)
		{
			MissingAttribute = attributeDisplayName;
			DestinationAssetType = destinationAssetType;
		}
		public string MissingAttribute { get; private set; }
		public string DestinationAssetType { get; private set; }
	}

	public class StringStoreException : V1Exception
	{
		public StringStoreException(string message) : base(message) { }
		public StringStoreException(string message, Exception inner) : base(message, inner) { }
	}

	public class SecurityException : V1Exception, ILocalizerSafeException
	{
		public SecurityException(string message) : base(message) { }
		public SecurityException(string message, Exception inner) : base(message, inner) { }
	}

	public class LicensingUserLimitExceededException : SecurityException
	{
		/// <summary>
		/// Fixed message with no inner exception, so every instance reads the same.
		/// </summary>
		public LicensingUserLimitExceededException() : base("Violation'Licensing'ActiveUsersLimitExceeded"){}
	}

	public class MultipleException : V1Exception, IEnumerable<Exception>
	{
		/// <summary>
		/// Enumerated again by ToString and GetEnumerator after FormatMessage has already walked
		/// it, so the sequence must be re-enumerable.
		/// </summary>
		private readonly IEnumerable<Exception> _exceptions;
		public IEnumerator<Exception> GetEnumerator()
		{
			return _exceptions.GetEnumerator();
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _exceptions.GetEnumerator();
		}

		public MultipleException(IEnumerable<Exception> exceptions) : base(FormatMessage(exceptions))
		{
			this._exceptions = exceptions;
		}

		private static string FormatMessage(IEnumerable<Exception> exceptions)
		{
			// A single exception's message is used unchanged. Otherwise the messages are numbered
			// from 1 and joined by newlines, so "A" and "B" give "(1) A" and "(2) B" on separate
			// lines.
			if (exceptions.Count() == 1) return exceptions.First().Message;
			return exceptions.Select((ex,i) => string.Format("({0}) {1}", i + 1, ex.Message)).Join("\n");
		}

		public override string ToString()
		{
			// Appends the full ToString of each inner exception, with '---' lines between them.
			return base.ToString() + "\n--- Inner Exceptions ---\n" + _exceptions.Select(ex => ex.ToString()).Join("\n---\n");
		}
	}

	public class IdeasCommunicationException : V1Exception, ILocalizerSafeException
	{
		private string _reason;
		/// <summary>
		/// Keeps the WebException as the inner exception.
		/// </summary>
		public IdeasCommunicationException(WebException e) : base("Violation'Ideas'Server Error", e)
		{
			// Reads the body once here and keeps it for ToString; a null response gives an empty
			// string.
			_reason = GetResponseBody(e.Response);
		}
		private string GetResponseBody(WebResponse response)
		{
			if (response == null)
				return string.Empty;
			// Disposing the reader also closes the response stream.
			using(var responseReader = new StreamReader(response.GetResponseStream()))
			{
				return responseReader.ReadToEnd();
			}

		}
		public override string ToString()
		{
			return base.ToString() + "\n--- Response Body ---" + _reason;
		}
	}

	public class AssetMissingException : V1Exception, ILocalizerSafeException
	{
		/// <summary>
		/// Fixed message with no parameters and no inner exception.
		/// </summary>
		public AssetMissingException():base("Exception'AssetMissing"){}
	}

	public class NotOnlyAssetException : V1Exception, ILocalizerSafeException
	{
		/// <summary>
		/// The count is embedded in the message: 3 gives "Exception'NotExactlyOneAsset'3.".
		/// </summary>
		public NotOnlyAssetException(int assetsCount)
			: base(String.Format("Exception'NotExactlyOneAsset'{0}.", assetsCount)) { }
	}
}
