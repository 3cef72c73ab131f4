/*
 * Provides a small LL(k) parser base with its token and token-buffer types, an absolute-URL value
 * type, typed readers over appSettings, name-based GUID generation, a JSON reader and a few small
 * helpers. Parser subclasses pull tokens lazily: match, LA and LT go through TokenBuffer, which
 * asks the CharScanner for a token only when lookahead needs one, and the static AST helpers link
 * child and sibling nodes while rules match. Url keeps its text together with the position of its
 * '?', so path and query additions can splice text without parsing it again. Configuration wraps
 * one static ConfigurationReader over AppSettings, and ConfigurationDataProvider and
 * SearchTermRewriterConfig read settings through it.
 */
namespace ElviRa.Parsing {
using System;

/** Class to encapsulate the a parser & tail
 */
public abstract class Parser {
	/// <summary>
	/// Source of tokens; kept so resetState can reset it together with the buffer that wraps it.
	/// </summary>
	protected CharScanner lexer;
	protected TokenBuffer input;
	/// <summary>
	/// Read only by match, to name tokens in the exception it throws.
	/// </summary>
	protected string[] tokenNames;
	protected AST returnAST;

	protected Parser(CharScanner lexer) {
		this.lexer = lexer;
		// The buffer wraps this same scanner, so tokens are pulled from it only when lookahead
		// asks for them.
		this.input = new TokenBuffer(lexer);
	}
	
	/// <summary>
	/// Resets the scanner onto the new input first, then empties the buffer; tokens already
	/// buffered from the old input would otherwise come back from the next LA or LT.
	/// </summary>
	protected void resetState(String ins) {
		lexer.resetState(ins);
		input.reset();	
	}
	
	private void consume() { 
		input.consume(); 
	}

	/// <summary>
	/// Lookahead is 1-based: LA(1) is the type of the next unconsumed token, pulled from the
	/// scanner if it is not buffered yet.
	/// </summary>
	protected int LA(int i) { return input.LA(i); }

	protected Token LT(int i) { return input.LT(i); }

	protected void match(int t) 
	{
		// On a mismatch nothing is consumed, so the LT(1) passed to the exception is the offending
		// token, and it stays first in the buffer.
		if (LA(1) != t)
		{
			throw new MismatchedTokenException(tokenNames, LT(1), t, false);
		}
		consume();
	}
	
	/// <summary>
	/// Appends a node to the flat list being built in currentAST: the first non-null node becomes
	/// the root, the second becomes the root's first child, and later ones are chained as next
	/// siblings of the current child. For nodes A, B, C this gives A with children B then C. Null
	/// children are ignored.
	/// </summary>
	public static void addASTChild(ASTPair currentAST, AST child) 
	{
		if (child != null) 
		{
			if (currentAST.root == null) 
				// Make new child the current root
				currentAST.root = child;
			else 
			{
				if (currentAST.child == null)
					// Add new child to current root
					currentAST.root.setFirstChild(child);
				else
					currentAST.child.setNextSibling(child);
			}
			// Make new child the current child
			currentAST.child = child;
			currentAST.advanceChildToEnd();
		}
	}

	/** Create a new (empty) AST node; if the user did not specify
	 *  an AST node type, then create a default one: AST.		
	 */
	public static AST createAST(int type) 
	{
		// Nodes built from a type alone get empty text.
		return new AST(type, "");
	}
	
	public static AST createAST(Token tok) 
	{
		// A null token gives a null node, which addASTChild and makeASTTree then skip.
		if (tok == null) 
			return null;
		else
		{
			return new AST(tok);
		}
	}

	/** Make a tree from a list of nodes.  The first element in the
	 *  array is the root.  If the root is null, then the tree is
	 *  a simple list not surrounded by a node.
	 *  Return the new AST.
	 */
	public static AST makeASTTree(params AST[] nodes) {
		if((nodes==null) || (nodes.Length==0))
			return null;

		// a is the result root and r tracks the last node linked so far; a non-null root has its
		// existing children dropped before the new ones are attached.
		AST       a=nodes[0],r=null;
		if(a!=null) a.setFirstChild(null);
		for(int i=1;i<nodes.Length;++i) {
			if(nodes[i]==null) continue;
			// With a null root the first non-null node starts a plain sibling list and is returned
			// itself: [null, B, C] returns B with C as its next sibling.
			if(a==null) {
				a=r=nodes[i];
			} else {
				// The first node attached under a real root becomes its first child, and later
				// ones become siblings of r. For [A, B, C] the result is A with children B then C.
				if(r==null) {
					a.setFirstChild(nodes[i]);
					r=a.FirstChild;
				} else {
					r.setNextSibling(nodes[i]);
					r=r.NextSibling;
				}
			}
			// An attached node may bring siblings of its own, so r walks to the last one and the
			// next node is appended after them instead of replacing them.
			while(r.NextSibling!=null)
				r=r.NextSibling;
		}
		return a;
	}

	/// <summary>
	/// Makes root the parent of everything built so far: the old root becomes root's child, and the
	/// pair's child pointer starts at that old root before the pair's root is replaced. A null root
	/// leaves the pair unchanged.
	/// </summary>
	public static void makeASTRoot(ASTPair currentAST, AST root) 
	{
		if(root != null) 
		{
			root.addChild(currentAST.root);
			currentAST.child = currentAST.root;
			currentAST.advanceChildToEnd();
			currentAST.root = root;
		}
	}
}
}
namespace ElviRa.Parsing {
using System;
using System.Text;

	/** A Token is minimally a token type.  Subclasses can add the text matched
	 *  for the token and line info.
	 */
	public class Token {
		/// <summary>
		/// Token types at or above this value are left for grammar-specific tokens.
		/// </summary>
		public const int MIN_USER_TYPE = 4;

		// constants
		public const int NULL_TREE_LOOKAHEAD = 3;
		public const int INVALID_TYPE = 0;
		public const int EOF_TYPE = 1;
		/// <summary>
		/// Unlike the other constants this is a static readonly field, not a compile-time constant,
		/// so it cannot be used as a switch case label.
		/// </summary>
		public readonly static int SKIP = -1;
		
		/** token type */
		private int type_;

		private string text;
		/// <summary>
		/// Kept apart from text so a token can report both its source text and a processed value;
		/// see Match.
		/// </summary>
		private string _match;

		private int col;

		public Token() {
			Type = INVALID_TYPE;
		}
		public Token(int t) { 
			Type = t;
		}

		/** get the col number for this token */
		public int Column {
			get{ return col; }
			set{  col = value;}
		}

		/** get the text associated with token (for text/image tokens) */
		public string Text {
			// Never returns null: a token without text reports the placeholder <no text>.
			get{
				if (text != null) 
				{
					return text;
				}
				return "<no text>";
			}
			set{
				text = value;
			}
		}

		public int Type {
			get{
				return type_;
			}
			set{
				type_ = value;
			}
		}
		/** Get or Set the matched text for this token.  It can be different for a
		 *  characters in a string literal than its token text (escape chars are
		 *  replaced).
		 */
		public string Match {
			// Falls back to the raw text field, not the Text property, so a token with neither
			// value set returns null here instead of the placeholder.
			get{
				if (_match != null)
				{
					return _match;
				}
				return text;
			}
			set{
				_match = value;
			}
		}

		public override string ToString() {
			// For a token with text abc, type 5 and column 3 this gives ["abc",<5>,col=3].
			return "[\"" + Text + "\",<" + type_ + ">,col=" + col + "]";
		}
	}
}
namespace ElviRa.Parsing {
using System.Text;

   /** A simple-minded LL(k) token buffer that hangs off a lexer stream:
	 *  conceptually, it pulls input from the lexer on-the-fly and buffers
	 *  it up until we consume it (from consume()).  Like a queue, but
	 *  it never pops anything.  Lookahead(i) fills buffer as necessary until
	 *  buffer is big enough for requested token i -> LT(i).
	 */
public class TokenBuffer {
	// Token source
	private CharScanner input;

	/// <summary>
	/// Holds tokens pulled from the scanner but not yet consumed; the front entry is LT(1).
	/// </summary>
	private TokenQueue queue;

	public TokenBuffer(CharScanner input_) {
		input = input_;
		queue = new TokenQueue(1);
	}

   /** Reset the input buffer to empty state */
	public void reset() {
		// Only the queue is cleared and the scanner is left as it is, which is why
		// Parser.resetState resets the scanner first.
		queue.reset();
	}

	/** Remove an item from the front of the queue */
	public void consume() { queue.Pop(); }

   /** Get a lookahead token value */
	public int LA(int i) { return LT(i).Type; }

   /** Get a lookahead token */
	public Token LT(int i) {
		// Fills until at least i tokens are buffered, then indexes from 0: LT(1) is element 0 and
		// LT(3) is element 2.
		fill(i);
		return queue.elementAt(i-1);
	}

	private void fill(int amount)	
	{
		// Tokens are requested one at a time and only until the buffer is deep enough, so a parser
		// that looks ahead by one reads no further than one token.
		while (queue.nbrEntries < amount)
		{
			queue.Push(input.nextToken());
		}
	}
}
}
namespace ElviRa.Utility
{
	using System;
	using System.ComponentModel;
	using System.Text;
	using Newtonsoft.Json;

	/// <summary>
	/// Hooks Url into component-model string conversion and Newtonsoft serialization through the
	/// nested converter classes.
	/// </summary>
	[TypeConverter(typeof(Url.TypeConverter))]
	[JsonConverter(typeof(Url.JsonConverter))]
	public struct Url : IEquatable<Url>, IJsonSerializable
	{
		/// <summary>
		/// Absolute URL text, or null for the empty value that a default Url holds.
		/// </summary>
		private readonly string _urlString;
		/// <summary>
		/// Index of the '?' that starts the query, or -1 when the URL has none. The composing
		/// methods compute it as they build the text, so they can insert a path before the query
		/// without searching again.
		/// </summary>
		private readonly int _queryIndex;

		/// <summary>
		/// Takes text and query position exactly as the caller worked them out, without parsing.
		/// </summary>
		private Url(string urlString, int queryIndex)
		{
			_urlString = urlString;
			_queryIndex = queryIndex;
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private static void DebugValidate(string urlString, int queryIndex)
		{
		}

		/// <summary>
		/// A null Uri leaves the default, empty state. GetLeftPart(UriPartial.Query) keeps scheme
		/// through query and drops any fragment.
		/// </summary>
		private Url(Uri uri)
			: this()
		{
			if (uri == null) return;

			_urlString = uri.GetLeftPart(UriPartial.Query);
			_queryIndex = _urlString.IndexOf('?');
		}

		/// <summary>
		/// Null or empty input gives the empty value; any other string must be an absolute URI, or
		/// the Uri constructor throws UriFormatException.
		/// </summary>
		public Url(string urlString)
			: this(string.IsNullOrEmpty(urlString) ? null : new Uri(urlString, UriKind.Absolute))
		{
		}

		/// <summary>
		/// On failure uri is null, so url becomes the empty value while false is returned.
		/// </summary>
		public static bool TryCreate(string urlString, out Url url)
		{
			Uri uri;
			bool isValid = Uri.TryCreate(urlString, UriKind.Absolute, out uri);
			url = new Url(uri);
			return isValid;
		}

		public static explicit operator Url(string url)
		{
			return new Url(url);
		}

		/// <summary>
		/// The empty value converts to null.
		/// </summary>
		public static implicit operator string(Url url)
		{
			return url.ToString();
		}

		/// <summary>
		/// The stored text is parsed again, so the result is an absolute Uri; the empty value gives
		/// null.
		/// </summary>
		public static explicit operator Uri(Url url)
		{
			if (!url.HasValue) return null;
			return new Uri(url.ToString(), UriKind.Absolute);
		}

		public override string ToString()
		{
			return _urlString;
		}

		public bool HasValue { get { return _urlString != null; } }

		/// <summary>
		/// Checks the stored text on each call; the empty value gives false, since
		/// IsWellFormedUriString returns false for null.
		/// </summary>
		public bool IsValid
		{
			get { return Uri.IsWellFormedUriString(_urlString, UriKind.Absolute); }
		}

		/// <summary>
		/// Parses this URL again through TryCreate, so Uri normalizes its text before it is
		/// compared with baseUrl by the same containment test the Untrusted methods use.
		/// </summary>
		public bool IsWithin(Url baseUrl)
		{
			Url childUrl;
			return HasValue
				&& TryCreate(_urlString, out childUrl)
				&& _IsWithin(childUrl._urlString, baseUrl._urlString, baseUrl._queryIndex);
		}

		public Url AddPath(string relativePath)
		{
			if (!HasValue)
				throw new InvalidOperationException("Uninitialized Url");

			if (string.IsNullOrEmpty(relativePath))
				return this;

			if (_queryIndex < 0)
				return AddPathInternal(_urlString, relativePath);

			return Compose(_urlString, _queryIndex, relativePath, null);
		}

		/// <summary>
		/// Parameters are read as key, value pairs and escaped; see AppendParameters.
		/// </summary>
		public Url AddQuery(params string[] parameters)
		{
			if (!HasValue)
				throw new InvalidOperationException("Uninitialized Url");
			if (parameters == null || parameters.Length == 0)
				return this;
			return Compose(_urlString, _queryIndex, null, parameters);
		}

		/// <summary>
		/// Falls back to the single-part methods when either part is empty, so Compose runs here
		/// only when both are present.
		/// </summary>
		public Url AddPathAndQuery(string relativePath, params string[] parameters)
		{
			if (!HasValue)
				throw new InvalidOperationException("Uninitialized Url");
			if (parameters == null || parameters.Length == 0)
				return AddPath(relativePath);
			if (string.IsNullOrEmpty(relativePath))
				return AddQuery(parameters);
			return Compose(_urlString, _queryIndex, relativePath, parameters);
		}

		public Url AddPathUntrusted(string relativePath)
		{
			return AddPath(Validate(relativePath)).Within(this);
		}

		/// <summary>
		/// Applies the same path check and containment test as AddPathUntrusted to the combined
		/// path and query.
		/// </summary>
		public Url AddPathAndQueryUntrusted(string relativePath, params string[] parameters)
		{
			return AddPathAndQuery(Validate(relativePath), parameters).Within(this);
		}

		public Url AddQueryRaw(string query)
		{
			if (!HasValue)
				throw new InvalidOperationException("Uninitialized Url");

			query = WithoutFragment(query);

			if (string.IsNullOrEmpty(query))
				return this;

			if (_queryIndex < 0)
				return AddQueryInternal(_urlString, query);

			if (query[0] == '?')
				query = query.Substring(1);

			return new Url(_urlString + '&' + query, _queryIndex);
		}

		/// <summary>
		/// Characters that end the path part of a URL, so a path carrying them would add a query or
		/// fragment.
		/// </summary>
		static readonly char[] InvalidPathChars = new char[] { '?', '#' };

		static string Validate(string relativePath)
		{
			if (relativePath != null && relativePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new UriFormatException("Invalid relative path");
			return relativePath;
		}

		/// <summary>
		/// Parses the joined text again so Uri normalization applies before the containment test;
		/// on success the reparsed value, not the raw join, is returned.
		/// </summary>
		Url Within(Url baseUrl)
		{
			Url childUrl = new Url(_urlString);
			if (_IsWithin(childUrl._urlString, baseUrl._urlString, baseUrl._queryIndex))
				return childUrl;
			throw new UriFormatException("Invalid relative path");
		}

		static bool _IsWithin(string childUrlString, string baseUrlString, int baseQueryIndex)
		{
			int n = baseQueryIndex < 0 ? baseUrlString.Length : baseQueryIndex;
			return string.CompareOrdinal(childUrlString, 0, baseUrlString, 0, n) == 0
						&& (baseUrlString[n - 1] == '/'
								|| childUrlString.Length == n
								|| childUrlString[n] == '/'
								|| childUrlString[n] == '?');
		}

		static Url AddPathInternal(string urlString, string relativePath)
		{
			bool u = urlString[urlString.Length - 1] == '/';
			bool r = relativePath[0] == '/';
			string newUrlString =
				r != u ?
						urlString + relativePath :
				r ? urlString + relativePath.Substring(1) :
						urlString + '/' + relativePath;
			return new Url(newUrlString, -1);
		}

		static Url Compose(string urlString, int queryIndex, string relativePath, string[] parameters)
		{
			// n is the end of the path part; the builder starts with just that part, and the 400
			// spare characters leave room for parameters.
			int n = queryIndex < 0 ? urlString.Length : queryIndex;
			int c = urlString.Length + (relativePath?.Length ?? 0) + 400;
			StringBuilder sb = new StringBuilder(urlString, 0, n, c);
			
			if (relativePath != null)
			{
				// Same one-slash joining as AddPathInternal, judged at the end of the path part
				// instead of the end of the string.
				bool u = urlString[n - 1] == '/';
				bool r = relativePath[0] == '/';
				if (r != u)
					sb.Append(relativePath);
				else
				if (r)
					sb.Append(relativePath, 1, relativePath.Length - 1);
				else
					sb.Append('/').Append(relativePath);
			}

			// The old query is copied back after the new path, and its '?' position is moved to
			// where it now lands.
			if (queryIndex >= 0)
			{
				queryIndex = sb.Length;
				sb.Append(urlString, n, urlString.Length - n);
			}

			// Parameters start a new query with '?' and record its position, or extend the
			// existing query with '&'.
			if (parameters != null)
			{
				char delimiter;
				if (queryIndex < 0)
				{
					delimiter = '?';
					queryIndex = sb.Length;
				}
				else
				{
					delimiter = '&';
				}
				AppendParameters(sb, delimiter, parameters);
			}

			return new Url(sb.ToString(), queryIndex);
		}

		/// <summary>
		/// Consumes parameters two at a time as key and value; an odd last entry is written alone.
		/// For (q, a b, flag) after '?' this gives ?q=a%20b&amp;flag.
		/// </summary>
		static void AppendParameters(StringBuilder sb, char delimiter, string[] parameters)
		{
			int i = 0;

			while (i < parameters.Length - 1)
			{
				sb.Append(delimiter);
				// C# evaluates arguments left to right, so the first i++ yields the key and the
				// second the value.
				AppendParameter(sb, parameters[i++], parameters[i++]);
				delimiter = '&';
			}

			if (i < parameters.Length)
			{
				sb.Append(delimiter);
				AppendParameter(sb, parameters[i], null);
			}
		}

		/// <summary>
		/// A pair with both parts gives key=value; if one part is null only the other is written,
		/// and two nulls write nothing after the delimiter.
		/// </summary>
		static void AppendParameter(StringBuilder sb, string key, string value)
		{
			if (key != null && value != null)
			{
				sb.Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(value));
				return;
			}
			sb.Append(Uri.EscapeDataString(key ?? value ?? ""));
		}

		static string WithoutFragment(string query)
		{
			if (query == null) return null;
			int i = query.IndexOf('#');
			if (i < 0) return query;
			return query.Substring(0, i);
		}

		/// <summary>
		/// The new query starts right where the old text ended, which is the recorded '?' position
		/// whether the '?' came with query or was added here.
		/// </summary>
		static Url AddQueryInternal(string urlString, string query)
		{
			bool q = query[0] == '?';
			string newUrlString = q ? urlString + query : urlString + '?' + query;
			return new Url(newUrlString, urlString.Length);
		}

		/// <summary>
		/// Equality is an ordinal comparison of the stored text, so URLs that differ only in case
		/// or escaping are unequal, and empty values equal each other.
		/// </summary>
		public override bool Equals(object other)
		{
			return other is Url && Equals((Url)other);
		}

		public override int GetHashCode()
		{
			return _urlString?.GetHashCode() ?? 0;
		}

		public bool Equals(Url other)
		{
			return _urlString == other._urlString;
		}

		public static bool operator ==(Url a, Url b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Url a, Url b)
		{
			return !a.Equals(b);
		}

		/// <summary>
		/// Writes JSON null for the empty value instead of a string.
		/// </summary>
		void IJsonSerializable.Serialize(JsonWriter writer)
		{
			if (HasValue)
				writer.Write(ToString());
			else
				writer.WriteNull();
		}

		sealed class TypeConverter : System.ComponentModel.TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
			}

			/// <summary>
			/// A null source converts to the empty value; any other string must be an absolute URI.
			/// </summary>
			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				if (value == null || value is string)
					return new Url(value as string);
				return base.ConvertFrom(context, culture, value);
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
			}

			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				if (value is Url && destinationType == typeof(string))
					return ((Url)value).ToString();
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		class JsonConverter : JsonConverter<Url>
		{
			public override bool CanRead { get { return true; } }

			/// <summary>
			/// JSON strings go through the public constructor, so a string that is not an absolute
			/// URI throws UriFormatException; JSON null gives the empty value.
			/// </summary>
			public override Url ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, Url existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
			{
				switch (reader.TokenType)
				{
					case JsonToken.String:
						return new Url((string)reader.Value);
					case JsonToken.Null:
						return default(Url);
					default:
						throw new JsonSerializationException(string.Format("Cannot convert {0} to Url", reader.TokenType));
				}
			}

			public override bool CanWrite
			{
				get { return true; }
			}

			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, Url value, Newtonsoft.Json.JsonSerializer serializer)
			{
				writer.WriteValue(value.ToString());
			}
		}
	}
}
namespace ElviRa.Utility {
	using System.Configuration;
	
	/// <summary>
	/// Static entry point over the application's appSettings; every Get method reads through one
	/// shared ConfigurationReader.
	/// </summary>
	public static class Configuration {
		public static string GetString(string configName, string defaultValue = null) {
			return _reader.GetString( configName, defaultValue );
		}
		
		public static bool GetBool(string configname, bool defaultvalue = false) {
			return _reader.GetBool( configname, defaultvalue );
		}
		
		public static int GetInt(string configName, int defaultValue) {
			return _reader.GetInt( configName, defaultValue );
		}

        public static T GetEnum<T>( string configName, T defaultValue ) {
            return _reader.GetEnum( configName, defaultValue );
        }

		/// <summary>
		/// Checks the raw setting, so a key present with an empty value counts as existing even
		/// where GetInt would fall back to its default for it.
		/// </summary>
		public static bool Exists(string configName) {
			return ConfigurationManager.AppSettings[configName] != null;
		}

		/// <summary>
		/// Built once by the static initializer, so every Get method reads from the same
		/// AppSettings collection.
		/// </summary>
		static ConfigurationReader _reader = new ConfigurationReader(ConfigurationManager.AppSettings);
	}
}
namespace ElviRa.Utility {
	using System;
	using System.Collections.Specialized;
	using Extensions;

	/// <summary>
	/// Reads typed values from a name/value settings collection, falling back to a default the
	/// caller supplies.
	/// </summary>
	public class ConfigurationReader {
		NameValueCollection Settings { get; }

		public ConfigurationReader(NameValueCollection settings) {
			Settings = settings;
		}

		/// <summary>
		/// Only a missing key gives the default; an empty value is returned as an empty string.
		/// </summary>
		public string GetString(string configName, string defaultValue = null) {
			string configValue = Settings[configName];
			return configValue ?? defaultValue;
		}

		public bool GetBool(string configname, bool defaultvalue = false) {
			var val = Settings[configname];
			return val.AsFlag(defaultvalue);
		}

		/// <summary>
		/// Missing and unparsable values both give the default: 12x, or a number beyond the int
		/// range, returns defaultValue.
		/// </summary>
		public int GetInt(string configName, int defaultValue) {
			var val = Settings[configName];
			int result;
			if (!int.TryParse(val, out result)) {
				return defaultValue;
			}
			return result;
		}

		/// <summary>
		/// Matches on enum member names: an exact match first, then a case-insensitive scan. A
		/// value such as 1 matches no name and throws, as does any unknown name, with the legal
		/// names listed; only a missing or empty setting returns the default.
		/// </summary>
		public T GetEnum<T>(string configName, T defaultValue) {
			string val = Settings[configName];
			if (!string.IsNullOrEmpty(val)) {
				if (Enum.IsDefined(typeof(T), val)) {
					return (T) Enum.Parse(typeof(T), val, true);
				}
				string[] enumNames = Enum.GetNames(typeof(T));
				foreach (string enumName in enumNames) {
					if (enumName.EqualsIgnoringCase(val)) {
						return (T) Enum.Parse(typeof(T), enumName, true);
					}
				}
				throw new ArgumentOutOfRangeException(configName, "Legal values are: " + enumNames.Join(", "));
			}
			return defaultValue;
		}
	}
}
namespace ElviRa.Utility
{
	using System;

	/// <summary>
	/// Each instance gets a fresh Guid when constructed, so ToString output tells one instance from
	/// another.
	/// </summary>
	public class CaptiveDependency : ICaptiveDependency
	{
		private readonly Guid Id;

		public CaptiveDependency()
		{
			Id = Guid.NewGuid();
		}

		public override string ToString()
		{
			return string.Format("Id: {0}", Id);
		}
	}

    public class NoOpCaptiveDependencyDetector : ICaptiveDependencyDetector
    {
        /// <summary>
        /// Shared instance whose Detect does nothing.
        /// </summary>
        public static readonly ICaptiveDependencyDetector Default = new NoOpCaptiveDependencyDetector();

        public void Detect()
        {
        }
    }
}
namespace ElviRa.Utility {
	using System;
	using System.IO;

	public static class ExceptionPaths {
		public static string GetExceptionsLogDirectory() {
			return Path.Combine(GetLogsDirectory(), "Exceptions");
		}

		/// <summary>
		/// Logs go under ElviRa in the machine-wide application data folder; exception logs go in
		/// its Exceptions subfolder.
		/// </summary>
		public static string GetLogsDirectory() {
			string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			return Path.Combine(commonAppData, "ElviRa");	
		}

		/// <summary>
		/// Directory.CreateDirectory also creates missing parent folders; the Exists check only
		/// skips the call when the folder is already there.
		/// </summary>
		public static void EnsureDirectoryExists(string logsDir) {
			if (!Directory.Exists(logsDir)) {
				Directory.CreateDirectory(logsDir);
			}
		}
	}
}
namespace ElviRa.Utility {
	/// <summary>
	/// Instance wrapper that forwards each call to the static Configuration, so values come from
	/// appSettings through the shared reader.
	/// </summary>
	public class ConfigurationDataProvider : IProvideConfigurationData {
		public string GetString( string key, string defaultValue = null ) {
			return Configuration.GetString( key, defaultValue );
		}

		public int GetInt( string key, int defaultValue ) {
			return Configuration.GetInt( key, defaultValue );
		}

		public bool GetBool( string key, bool defaultvalue = false ) {
			return Configuration.GetBool( key, defaultvalue );
		}

		public T GetEnum<T>( string key, T defaultValue ) {
			return Configuration.GetEnum( key, defaultValue );
		}
	}
}
namespace ElviRa.Utility
{
	using System;

    /// <summary>
    /// 
    /// Dispose this object to run the supplied action. This is typically used to restore some set value.
    /// 
    /// </summary>
    public class OnDispose : IDisposable
    {
		/// <summary>
		/// Cleared on the first Dispose so the action runs at most once.
		/// </summary>
		private Action _dispose;

        public OnDispose(Action dispose)
        {
            _dispose = dispose;
        }

        public void Dispose()
        {
            // Taking the action and nulling the field before invoking it means a repeated or
            // reentrant Dispose sees null and does nothing.
            var dispose = _dispose;
            _dispose = null;
            if (dispose != null)
            {
                dispose();
            }
        }
    }
}
namespace ElviRa.Utility
{
	using System;
	using System.Text;
	using static CryptoHash;

    /// <summary>
    /// 
    /// Implementation of a stable, namespaced GUIDs according to RFC 4122.
    /// 
    /// </summary>
    public class StableGuid
    {
		/// <summary>
		/// Namespace GUID in the big-endian order the hash input uses; Guid.ToByteArray gives the
		/// first three fields little-endian, so they are swapped.
		/// </summary>
		private readonly byte[] _namespaceBytes;
		private readonly int _version;
		private readonly SharedHashAlgorithm _hasher;

        /// <summary>
        /// Version 3 uses MD5 and version 5 SHA1 from CryptoHash; any other version throws, so a
        /// constructed instance always has a hasher.
        /// </summary>
        public StableGuid(Guid namespaceId, int version = 5)
        {
            _namespaceBytes = SwapByteOrder(namespaceId.ToByteArray());
            _version = version;
            switch (version)
            {
                case 3:
                    _hasher = MD5;
                    break;
                case 5:
                    _hasher = SHA1;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("version", "version must be either 3 or 5.");
            }
        }

        /// <summary>
        /// Names are hashed as UTF-8, so the same namespace and name give the same Guid on every
        /// call.
        /// </summary>
        public Guid Create(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            return Create(Encoding.UTF8.GetBytes(name));
        }

        public static Guid Create(Guid namespaceId, string name, int version = 5)
        {
            return new StableGuid(namespaceId, version).Create(name);
        }

        /// <summary>
        /// Hashes the namespace bytes followed by the name bytes; only the first 16 bytes of the
        /// hash end up in the Guid, which matters for SHA1's 20-byte output.
        /// </summary>
        private Guid Create(byte[] nameBytes)
        {
            // Concatenate namespace & name
            byte[] bytes = Concat(_namespaceBytes, nameBytes);
            byte[] hash = _hasher.ComputeHash(bytes);

            // The top four bits of byte 6 become the version: with version 5 a byte of 0xAB
            // becomes 0x5B.
            hash[6] = (byte)((hash[6] & 0x0F) | (_version << 4));
            // The top two bits of byte 8 become binary 10, the standard variant: 0xFF becomes
            // 0xBF.
            hash[8] = (byte)((hash[8] & 0x3F) | 0x80);

            // The hash is in big-endian field order; swapping it lets the Guid constructor, which
            // reads the first three fields little-endian, give the intended value.
            return new Guid(SwapByteOrder(hash));
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            var bytes = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, bytes, 0, a.Length);
            Buffer.BlockCopy(b, 0, bytes, a.Length, b.Length);
            return bytes;
        }

        /// <summary>
        /// Reverses the first 4-byte field and the two 2-byte fields and keeps the last 8 bytes;
        /// applying it twice restores the input, and only the first 16 bytes of a longer array are
        /// read.
        /// </summary>
        internal static byte[] SwapByteOrder(byte[] guid)
        {
            return new[]
            {
                guid[3], guid[2], guid[1], guid[0], guid[5], guid[4], guid[7], guid[6],
                guid[8], guid[9], guid[10], guid[11], guid[12], guid[13], guid[14], guid[15]
            };
        }
    }
}
namespace ElviRa.Utility
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Globalization;
	using System.IO;
	using System.Text;

	/// <summary>
	/// Provides a method for reading JSON documents and 
	/// for producing an object which represents the document.
	/// </summary>
	public sealed class Json : IJsonParser
	{
		/// <summary>
		/// Provides a default instance that uses <see cref="HybridDictionary" />
		/// and <see cref="ArrayList" /> to represent JSON objects and arrays.
		/// </summary>
		public static readonly IJsonParser Default = new Json(typeof(HybridDictionary), typeof(ArrayList));

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Json" /> class.
		/// </summary>
		/// <param name="dictionary">The container object to use for JSON objects</param>
		/// <param name="list">The container object to use for JSON arrays</param>
		/// <exception cref="ArgumentOutOfRangeException" />
		private Json(Type dictionarytype, Type listtype)
		{
			// Both types are created with Activator.CreateInstance during parsing, so they must be
			// classes implementing the needed interface; these checks reject a wrong type at
			// construction.
			if (!dictionarytype.IsClass)
				throw new ArgumentOutOfRangeException("dictionarytype", "Must be a class");

			if (!typeof(IDictionary).IsAssignableFrom(dictionarytype))
				throw new ArgumentOutOfRangeException("dictionarytype", "Must implement IDictionary");

			if (!listtype.IsClass)
				throw new ArgumentOutOfRangeException("listtype", "Must be a class");

			if (!typeof(IList).IsAssignableFrom(listtype))
				throw new ArgumentOutOfRangeException("listtype", "Must implement IList");

			_dictionarytype = dictionarytype;
			_listtype = listtype;
		}
		#endregion

		private readonly Type _dictionarytype;
		private readonly Type _listtype;

		#region Public methods
		/// <summary>
		/// Produces an object which represents the JSON document. 
		/// </summary>
		/// <param name="json">The JSON document.</param>
		/// <returns>An object representing the document.</returns>
		/// <exception cref="ArgumentNullException" />
		public object Parse(string json)
		{
			if (json == null)
				throw new ArgumentNullException();
			using (TextReader reader = new StringReader(json))
				return ParseValue(reader);
		}

		/// <summary>
		/// Produces an object which represents the JSON document. 
		/// </summary>
		/// <param name="stream">The stream which contains the JSON document.</param>
		/// <returns>An object representing the document.</returns>
		/// <exception cref="ArgumentNullException" />
		public object Parse(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException();
			// Disposing the StreamReader also closes the caller's stream.
			using (StreamReader streamReader = new StreamReader(stream))
				return ParseValue(streamReader);
		}

		/// <summary>
		/// Produces an object which represents the JSON document. 
		/// </summary>
		/// <param name="reader">The (not necessarily seekable) text reader that
		/// reads the grammar source.</param>
		/// <returns>An object representing the document.</returns>
		/// <exception cref="ArgumentNullException" />
		public object Parse(TextReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException();
			return ParseValue(reader);
		}
		#endregion

		#region Private methods and properties
		/// <summary>
		/// Only the four JSON whitespace characters count; -1 from an exhausted reader casts to
		/// U+FFFF, which is not whitespace, so the skipping loops stop at end of input.
		/// </summary>
		private static bool IsWhitespace(int c)
		{
			return " \t\n\r".IndexOf((char)c) >= 0;
		}

		/// <summary>
		/// Consumes whitespace but leaves the first significant character unread, returning -1 at
		/// end of input.
		/// </summary>
		private static int Peek(TextReader reader)
		{
			int c;
			while (IsWhitespace(c = reader.Peek()))
				reader.Read();
			return c;
		}

		private static void Peek(TextReader reader, int expect)
		{
			int c = Peek(reader);
			if (c == -1)
				throw new ApplicationException("Unexpected end-of-file");
			if (c != expect)
				throw new ApplicationException(string.Format("Unexpected character {0}; expected {1}", (char)c, (char)expect));
		}

		/// <summary>
		/// Unlike Peek, this consumes the significant character it returns.
		/// </summary>
		private static int Read(TextReader reader)
		{
			int c;
			do
				c = reader.Read();
			while (IsWhitespace(c));
			return c;
		}

		private static void Read(TextReader reader, int expect)
		{
			int c = Read(reader);
			if (c == -1)
				throw new ApplicationException("Unexpected end-of-file");
			if (c != expect)
				throw new ApplicationException(string.Format("Unexpected character {0}; expected {1}", (char)c, (char)expect));
		}

		/// <summary>
		/// Requires the next significant character to be one of expect and returns it, so callers
		/// can tell which separator was seen.
		/// </summary>
		private static int Read(TextReader reader, string expect)
		{
			int c = Read(reader);
			if (c == -1)
				throw new ApplicationException("Unexpected end-of-file");
			if (expect.IndexOf((char)c) < 0)
				throw new ApplicationException(string.Format("Unexpected character {0}; expected one of {1}", (char)c, expect));
			return c;
		}

		/// <summary>
		/// Dispatches on the first significant character without consuming it; each branch parser
		/// reads its own opening character.
		/// </summary>
		private object ParseValue(TextReader reader)
		{
			int charPeek = Peek(reader);
			switch (charPeek)
			{
				case -1: // eof
					throw new ApplicationException("Unexpected end-of-file");
				case '{':
					return ParseObject(reader);
				case '[':
					return ParseArray(reader);
				case '"':
					return ParseString(reader);
				case '-':
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					return ParseNumber(reader);
			}
			// Words starting with a letter go to ParseLiteral, which accepts only null, true and
			// false.
			if (char.IsLetter((char)charPeek))
				return ParseLiteral(reader);
			throw new ApplicationException("Unexpected character " + (char)charPeek);
		}

		private IDictionary ParseObject(TextReader reader)
		{
			reader.Read(); // '{'
			var obj = (IDictionary)Activator.CreateInstance(_dictionarytype);

			int c = Peek(reader);
			if (c == '}')
			{
				reader.Read(); // '}'
				return obj;
			}

			// After each property the next character must be ',' or '}'. A ',' loops back and
			// ParseProperty then requires a quote, so a trailing comma as in {"a":1,} is rejected.
			do
				ParseProperty(reader, obj);
			while (Read(reader, "},") != '}');
			return obj;
		}

		private void ParseProperty(TextReader reader, IDictionary obj)
		{
			Peek(reader, '"');
			string key = ParseString(reader); // property name
			Read(reader, ':');
			object value = ParseValue(reader);
			// Add is used, not the indexer, so a repeated key throws for dictionaries that reject
			// duplicates, such as the default HybridDictionary.
			obj.Add(key, value);
		}

		private IList ParseArray(TextReader reader)
		{
			reader.Read(); // '['
			var array = (IList)Activator.CreateInstance(_listtype);

			int c = Peek(reader);
			if (c == ']')
			{
				reader.Read(); // ']'
				return array;
			}

			// Same separator loop as objects: ']' ends the array, and anything other than ',' or
			// ']' throws.
			do
				array.Add(ParseValue(reader));
			while (Read(reader, "],") != ']');
			return array;
		}

		private static string ParseString(TextReader reader)
		{
			// Characters are read directly, not through Read, so whitespace inside the string is
			// kept.
			reader.Read(); // '"'
			var sb = new StringBuilder(100);
			int c;
			while ((c = reader.Read()) >= 0)
			{
				if (c == '"')
				{
					return sb.ToString();
				}
				if (c == '\\')
				{
					int escapedChar = reader.Read();
					switch (escapedChar)
					{
						case -1:
							throw new ApplicationException("Unexpected end-of-file");
						case 'b': c = '\b'; break;
						case 'f': c = '\f'; break;
						case 'n': c = '\n'; break;
						case 'r': c = '\r'; break;
						case 't': c = '\t'; break;
						case 'u':
							var chars = new char[4];
							if (reader.ReadBlock(chars, 0, 4) < 4)
								throw new ApplicationException("Unexpected end-of-file");
							// Four hex digits give one UTF-16 code unit, so u0041 after a
							// backslash gives A; a surrogate pair arrives as two escapes and is
							// appended as two units.
							c = int.Parse(new String(chars), NumberStyles.HexNumber);
							break;
						default:
							// A backslash before a quote or another backslash lands here and
							// yields that character, which is how an escaped quote does not end
							// the string.
							c = escapedChar; // escaped unicode char or unencoded '/'
							break;
					}
				}
				sb.Append((char)c);
			}
			throw new ApplicationException("Unexpected end-of-file");
		}

		/// <summary>
		/// Reads digits after the first character; a following '.', 'e' or 'E' switches to double.
		/// For -12.5e3 the first char is '-', then 12, then '.' and 5e3, parsed as -12500. Plain 42
		/// is parsed as int, so it must fit Int32 or int.Parse throws OverflowException.
		/// </summary>
		private static object ParseNumber(TextReader reader)
		{
			var sb = new StringBuilder(100);
			sb.Append((char)reader.Read()); // first digit
			int c;
			while ((c = reader.Peek()) >= 0)
			{
				if (!char.IsDigit((char)c))
					break;
				sb.Append((char)reader.Read());
			}
			switch (c)
			{
				case '.':
				case 'e':
				case 'E':
					sb.Append((char)reader.Read());
					while ((c = reader.Peek()) >= 0)
					{
						// After the first fraction or exponent character, digits, signs and
						// further e or E are all collected, and double.Parse rejects malformed
						// forms.
						if ("0123456789-+eE".IndexOf((char)c) < 0)
							break;
						sb.Append((char)reader.Read());
					}
					return double.Parse(sb.ToString(), CultureInfo.InvariantCulture);
				default:
					return int.Parse(sb.ToString(), CultureInfo.InvariantCulture);
			}
		}

		private static object ParseLiteral(TextReader reader)
		{
			var sb = new StringBuilder(100);
			sb.Append((char)reader.Read()); // first letter
			int c;
			while ((c = reader.Peek()) >= 0)
			{
				if (!char.IsLetterOrDigit((char)c))
					break;
				sb.Append((char)reader.Read());
			}
			string str = sb.ToString();
			// Comparison is case-sensitive, so True or NULL throws.
			switch (str)
			{
				case "null":
					return null;
				case "true":
					return true;
				case "false":
					return false;
				default:
					throw new ApplicationException("Unexpected token " + str);
			}
		}
		#endregion

		#region Json serialization
		/// <summary>
		/// Serialize json object into a string representation.
		/// </summary>
		/// <param name="obj">
		/// json object that is to be serialized.
		/// </param>
		/// <returns>
		/// string of serialized json as utf-8 string.<br/>
		/// empty string if input json object was null.
		/// </returns>
		public static string Serialize(object obj) 
		{
			string retString;
			using (TextWriter writer = new StringWriter()) 
			{
				var jsonWriter = new JsonWriter(writer) {  Formatted = false  };
				jsonWriter.Write(obj);
				retString = writer.ToString();
			}
			return retString;
		}
		#endregion
	}
}
namespace ElviRa.Utility {
	/// <summary>
	/// Read through Configuration on each access, defaulting to false when the setting is absent.
	/// </summary>
	public class SearchTermRewriterConfig : ISearchTermRewriterConfig {
		public bool StemPhrases
		{
			get { return Configuration.GetBool( "ElviRa.FullTextSearch.StemPhrases", false ); }
		}
	}
}
namespace ElviRa.Utility
{
	using System;
	using Extensions;

	public class SearchTermRewriter
	{
		private readonly ISearchTermRewriterConfig _config;

		/// <summary>
		/// The parameterless form reads the stemming flag from application configuration.
		/// </summary>
		public SearchTermRewriter() : this( new SearchTermRewriterConfig() ) { }

		public SearchTermRewriter( ISearchTermRewriterConfig config )
		{
			_config = config;
		}

		/// <summary>
		/// Starts from the Default options and adds StemPhrases only when configured, then returns
		/// the NormalForm that Calrenia.FullTextSearch computes for the input.
		/// </summary>
		public string Rewrite( string userInput )
		{
			var options = Calrenia.FullTextSearchOptions.Default;
			if ( _config.StemPhrases )
			{
				options |= Calrenia.FullTextSearchOptions.StemPhrases;
			}
			var ftsUtil = new Calrenia.FullTextSearch( userInput, options );
			return ftsUtil.NormalForm;
		}
	}
}
