using System;
using System.Text.RegularExpressions;

using ElviRa.Utility.Extensions;
using ElviRa.Profile;

namespace ElviRa.Web.Util
{
	/// <summary>
	/// A profile 
	/// </summary>
	public class TemplateProfile : IProfile
	{
		/// <summary>
		/// Matches every brace group, including non-numeric ones such as JSON, so they can be
		/// escaped before String.Format runs.
		/// </summary>
		private static readonly Regex regexInvalidFormatBraces = new Regex(@"\{.*?\}", RegexOptions.Compiled);
		private readonly string _variables;

		public TemplateProfile(IProfile profileToWrap)
			: this(profileToWrap, null)
		{ }

		public TemplateProfile(IProfile profileToWrap, string variables)
			:this(profileToWrap, variables, null)
		{ }

		public TemplateProfile(IProfile profileToWrap, string variables, IProfile originalProfile)
		{
			WrappedProfile = profileToWrap;
			_variables = variables;
			OriginalStackSite = originalProfile;
		}

	    public string Path
	    {
	        get { return WrappedProfile.Path; }
	    }

	    public string Name
	    {
	        get { return WrappedProfile.Name; }
	    }

	    public string Value
	    {
	        get 
	        { 
				var originalValue = WrappedProfile.Value;
				//if there are no variables, just return the raw value
				if(originalValue == null || String.IsNullOrEmpty(_variables))
					return originalValue;
				else
					//do string formatting
					return ExpandTemplateVariables(originalValue);
			}
	        set
	        {
	            WrappedProfile.Value = value;
	        }
	    }

	/// <summary>
	/// Placeholders are positional over the comma-split variables: with variables "a,b", "{1}-{0}"
	/// becomes "b-a". Any format failure, such as an index out of range, returns the raw value.
	/// </summary>
	private string ExpandTemplateVariables(string originalValue) {
		string formattedValue = regexInvalidFormatBraces.Replace(originalValue, FormatterMatch);
		try 
		{
			return String.Format(formattedValue, _variables.Split(','));
		} 
		catch 
		{
			return originalValue;
		}
	}

	

	    public IProfile Parent
	    {
	        get 
	        {
	            var parent = WrappedProfile.Parent;
	            
                if (parent != null)
                    return new TemplateProfile(parent, _variables, OriginalStackSite);
                else
                    return null;
	        }
	    }

	    /// <summary>
	    /// A path starting with "/" is absolute. It is resolved against the closest ancestor whose
	    /// path prefixes it, and "//" is treated as "/".
	    /// </summary>
	    public IProfile this[string childpath]
	    {
	        get
	        {
				if(childpath.StartsWithOrdinal("/"))
				{
					var descpath = childpath.StartsWithOrdinal("//") ? childpath.Substring(1) : childpath;
					//go up in the hierarchy until we find a match
					var structure = WrappedProfile;
					do
					{
						var pf = structure.Path + '/';
						
						// The root has path "", which would turn pf into "/" and match everything,
						// so it is skipped.
						if(pf != "/" && descpath.StartsWithOrdinal(pf))
							{
								var subpath = descpath.Substring(pf.Length);
								return new TemplateProfile(structure[subpath], _variables, OriginalStackSite);
					
							}
						structure = structure.Parent;
					} while (structure != null);
				}
		        //otherwise just look it up normally as a child
				return new TemplateProfile(WrappedProfile[childpath], _variables, OriginalStackSite);
	        }
	    }

		/// <summary>
		/// Gets or sets the profile that represents a layer in this profile stack. 
		/// </summary>
		public IProfile WrappedProfile { get; private set; }

		/// <summary>
		/// Gets or sets a profile indicating where the stacking process started. 
		/// </summary>
		/// <remarks>
		/// This profile will be the first profile in the stack during profile hierarchy traversal.
		/// </remarks>
		public IProfile OriginalStackSite { get; private set; }

		/// <summary>
		/// Only whole-integer placeholders stay as format items. Others, such as "{0:N}" or
		/// "{name}", are doubled into literal braces, so formatted placeholders are not supported.
		/// </summary>
		private static string FormatterMatch(Match m)
		{
			var valueInBraces = m.Value.Trim('{', '}');

			try
			{
				int.Parse(valueInBraces); // if we can parse, that means we know we have a valid number format

				return m.Value;
			}
			catch 
			{
				// we don't know this number format so we'll convert it to the text equivalent for {{}}
				// which is parsed as a literal { (json text)
				return "{{" + valueInBraces + "}}";
			}
		}
	}

	/// <summary>
	/// Holds state for a single stacking pass (hasBase and the start path), so use a new instance
	/// for each CreateProfile call, as TitleBuilder does.
	/// </summary>
	public class TemplateProfileStacker
	{
		private bool hasBase;
		private string originalStackSitePath;

		public IProfile CreateProfile(IProfile profileToStack)
		{
			var profile = profileToStack;

			// Re-stacking a templated profile stops the walk at its original stack site, so layers
			// are not applied twice.
			if (profile is TemplateProfile)
			{
				var templateProfile = (TemplateProfile)profile;
				originalStackSitePath = templateProfile.OriginalStackSite.Path;

				profile = templateProfile.WrappedProfile;
			} 

			var templatedProfile = Stack(profile);

			// A plain profile with no Base anywhere is returned unwrapped, and no template
			// expansion happens.
			return (!hasBase && !(profileToStack is TemplateProfile))
			       	? profile
			       	: new TemplateProfile(templatedProfile, GetVariables(templatedProfile), profile);
		}

		private IProfile Stack(IProfile profileToStack)
		{
			if(IsOriginalStackSite(profileToStack))
				return profileToStack;

			var stacked = StackParent(profileToStack);

			stacked = StackWithBase(stacked);
			return stacked;
		}

		private static string BasePathOf(IProfile profile)
		{
			return profile["Base"].Value;
		}

		private bool IsOriginalStackSite(IProfile profile)
		{
			return originalStackSitePath != null && profile.Path == originalStackSitePath;
		}

		private IProfile StackParent(IProfile profileToStack)
		{
			// "skip" profiles until there is'nt one
			var inheritanceProfile = profileToStack.Parent;

			// Ancestors with no Base add nothing, so they are skipped until one with a Base is
			// found or the start site is reached.
			while (IsStackable(inheritanceProfile) && String.IsNullOrEmpty(BasePathOf(inheritanceProfile)))
			{
				inheritanceProfile = inheritanceProfile.Parent;
			}

			return !IsStackable(inheritanceProfile) ? profileToStack :
				Stack(inheritanceProfile)[profileToStack.Path.Substring(inheritanceProfile.Path.Length + 1)];
		}

		private bool IsStackable(IProfile profile)
		{
			return profile != null && !IsOriginalStackSite(profile);
		}

		private IProfile StackWithBase(IProfile profileToStack)
		{
			var basePath = BasePathOf(profileToStack);
			if(String.IsNullOrEmpty(basePath))
				return profileToStack;			
			
			hasBase = true;
			// Resolving the base recurses, so bases of bases are layered too; a Base that points
			// back into itself never ends.
			var stackedBase = Stack(profileToStack[basePath]);
			
			return new LayeredProfile(profileToStack, stackedBase);
		}

		private static string GetVariables(IProfile profile)
		{
			string variables = null;

			// The nearest non-empty "Variables" setting walking upward wins.
			while (profile != null && String.IsNullOrEmpty(variables))
			{
				variables = profile["Variables"].Value;
				profile = profile.Parent;
			}
		
			return variables;
		}
	}
}
