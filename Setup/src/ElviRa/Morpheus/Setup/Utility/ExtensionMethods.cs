/*
 * Small string and version helpers for building SQL and connection-string text, splitting prefixed
 * names and comparing versions on major and minor parts only, plus an exception type for version
 * mismatches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Morpheus.Setup.Utility
{
	public static class StringExtensions
	{
		public static string Join( this IEnumerable<string> strings, string separator)
		{
			return string.Join( separator, strings.ToArray());
		}

		/// <summary>
		/// Splits at the first separator only, so "a.b.c" with '.' gives prefix "a" and suffix
		/// "b.c"; with no separator the prefix is empty and the whole string becomes the suffix.
		/// </summary>
		public static void SplitPrefix( this string s, char separator, out string prefix, out string suffix)
		{
			string[] components = s.Split( new [] { separator }, 2);
			if ( components.Length == 1)
			{
				prefix = string.Empty;
				suffix = components[0];
			}
			else
			{
				prefix = components[0];
				suffix = components[1];
			}
		}

		/// <summary>
		/// Doubles each single quote so the text can sit inside a quoted SQL string literal.
		/// </summary>
		public static string EscapeSql( this string text)
		{
			return text.Replace( "'", "''");
		}

		public static string ConnectionStringValueEncode( this string text)
		{
			// Doubles each double quote for a value enclosed in double quotes in a connection
			// string.
			return text.Replace( "\"", "\"\"");
		}

		/// <summary>
		/// Lazily yields every window of the given length, so "abcd" with size 2 gives "ab", "bc"
		/// and "cd"; a size longer than the text yields nothing.
		/// </summary>
		public static IEnumerable<string> SubstringsOfSize( this string text, int size)
		{
			for ( int i = 0; i <= text.Length - size; ++i)
				yield return text.Substring( i, size);
		}
	}

	public static class VersionExtensions
	{
		public static bool HasSameMajorMinorAs( this Version value, Version other)
		{
			return (value.Major == other.Major) && (value.Minor == other.Minor);
		}

		public static Version MajorMinor( this Version value)
		{
			return new Version( value.Major, value.Minor);
		}
	}

	public class VersionCompatibilityException : Exception
	{
		public VersionCompatibilityException( string message) : base( message)
		{
		}
	}
}
