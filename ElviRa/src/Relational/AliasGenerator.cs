using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Text;

namespace ElviRa.Relational
{
	///<summary>
	///Base class for a strategy for generating aliases
	///</summary>
	public abstract class AliasGenerator
	{
		///<summary>
		///Generates an alias based on the supplied name
		///</summary>
		///<param name="name">The name to base the alias on</param>
		///<returns></returns>
		public abstract string Alias(string name);

		///<summary>
		///Generates a sub generator that uses the supplied name prefix for its aliases
		///</summary>
		///<param name="prefix"></param>
		public abstract AliasGenerator GetSubGenerator(string prefix);

		///<summary>
		///Factory method for generators.  Defaults to the release version,
		///can call UseDebug to set the factory method to the debug version.
		///</summary>
		public static Func<AliasGenerator> Create { get; private set; }

		static AliasGenerator() 
		{
			// Release is the default because the static constructor sets it; debug mode applies
			// only to generators created after UseDebug has been called.
			Create = CreateRelease; //<-- default to release version
		}

		///<summary>
		///Set the factory method to produce the debug version of the generator
		///</summary>
		public static void UseDebug() 
		{
			// This swaps the shared factory for the whole process, so every later Create call
			// returns debug generators. Generators that already exist keep their current kind.
			Create = CreateDebug;
		}

		private static AliasGenerator CreateDebug() 
		{
            return new DebugAliasGenerator();
		}

		private static AliasGenerator CreateRelease() 
		{
            return new ReleaseAliasGenerator();
		}

		///<summary>
		///Protected constructor prevents instantiation of concrete class from outside, but
		///allows subclassing.
		///</summary>
		protected AliasGenerator()
		{
		}

		/// <summary>
		/// Debug generator: it builds readable aliases from the given name. All sub generators
		/// share one used-name set, so aliases stay unique across the whole tree.
		/// </summary>
		private class DebugAliasGenerator : AliasGenerator
		{
			//can't have two tables or columns with the same alias,
			//so the names already added can't be added again
			private readonly StringDictionary _used;
			private string _prefix;

			#region Uniquifying

			/// <summary>
			/// This appends _0, _1 and so on until the name is free, then records it. Example: if
			/// "Story" and "Story_0" are taken, the result is "Story_1". The same input can
			/// therefore give a different alias on each call.
			/// </summary>
			private string Uniquify(string name)
			{
				string uniquified = name;
				for(int suffix = 0; _used.ContainsKey(uniquified); suffix++) 
				{
					uniquified = name + "_" + suffix;
				}
				_used.Add(uniquified, null);
				return uniquified;
			}

			#endregion

			#region Constructors

			/// <summary>
			/// The root generator starts with an empty used-name set and no prefix.
			/// </summary>
			public DebugAliasGenerator() : this(new StringDictionary(), string.Empty) {}

			private DebugAliasGenerator(StringDictionary used, string prefix)
			{
				_used = used;
				// The prefix is stored already ending in "_". An empty or null prefix stays empty,
				// so names have no leading underscore.
				_prefix = PrefixWithTrailingUnderscore(prefix);
			}

			private static string PrefixWithTrailingUnderscore(string prefix)
			{
				if(!string.IsNullOrEmpty(prefix)) 
				{
					return prefix + "_";
				}
				return string.Empty;
			}

			#endregion

			#region Cleansing

			private static readonly Regex _rxSpecial = new Regex("[-.:]", RegexOptions.Compiled);
			private static readonly Regex _rxNotLetter = new Regex(@"[^\p{Lu}\p{Ll}\d_]", RegexOptions.Compiled);
			/// <summary>
			/// This turns '-', '.' and ':' into "_", then drops every character that is not a
			/// letter, digit or underscore. Null input, or input that ends up empty, gives "_".
			/// Example: "Owner.Name:x" becomes "Owner_Name_x".
			/// </summary>
			private static string Cleanse(string name)
			{
				if(!(name == (null)))
					name = _rxSpecial.Replace(name, "_");
				if(!(name == (null)))
					name = _rxNotLetter.Replace(name, string.Empty);
				if(string.IsNullOrEmpty(name))
					return "_";
				return name;
			}
  
			/// <summary>
			/// Names are capped at 100 characters before uniquifying, so a suffix added later can
			/// push an alias slightly past 100.
			/// </summary>
			private static string Truncate(string name)
			{
				if(name.Length > 100)
					return name.Substring(0, 100);
				return name;
			}

			#endregion

			public override string Alias(string name) 
			{
				// The steps must run in this order: prefix, cleanse, truncate, uniquify. The
				// uniqueness check has to see the final text or two long names could collide after
				// cutting.
				return Uniquify(Truncate(Cleanse(_prefix + name)));
			}

			public override AliasGenerator GetSubGenerator(string prefix) 
			{
				// The child shares the parent's used set and extends its prefix. Example: with
				// "a_" as the current prefix, a sub prefix of "b" gives "a_b_".
				return new DebugAliasGenerator(_used, _prefix + prefix);
			}
		}

		/// <summary>
		/// Release generator: it ignores names and prefixes and hands out short sequential aliases
		/// from one Unique counter.
		/// </summary>
		private class ReleaseAliasGenerator : AliasGenerator
		{
			private readonly Unique _unique = new Unique("_");

			#region Generation

			public override string Alias(string name) 
			{
				return _unique.Next();
			}

			#endregion

			public override AliasGenerator GetSubGenerator(string prefix) 
			{
				// This returns the same instance, so sub generators keep drawing from the one
				// counter and aliases never repeat across levels.
				return this;
			}
		}
	}
}
