using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ElviRa.Utility;
using ElviRa.Web.Util.Localization;

namespace ElviRa.Localization
{
	/// <summary>
	/// One localization entry: a tag such as "Link'Edit" and its text. A null value hides the tag
	/// in the layers below the one it is added to.
	/// </summary>
	public class Template
	{
		public Template(string tag, string value)
		{
			Tag = tag;
			Value = value;
		}

		public string Tag { get; private set; }

		public string Value { get; private set; }
	}

	/// <summary>
	/// The template layers of a localizer, base culture first; the client looks a tag up from the
	/// last layer back.
	/// </summary>
	public class TemplateStack : List<IDictionary<string, string>>
	{
	}

	/// <summary>
	/// One layer of templates over an optional parent layer. A tag missing here is looked up in
	/// the parent; a tag missing everywhere (or hidden by a null value) resolves to itself.
	/// </summary>
	public class Localizer : ILocalizerResolver
	{
		private readonly Localizer _parent;
		private readonly IDictionary<string, string> _templates = new Dictionary<string, string>();

		public Localizer() : this(null)
		{
		}

		public Localizer(Localizer parent)
		{
			_parent = parent;
		}

		/// <summary>
		/// A later value for the same tag replaces the earlier one.
		/// </summary>
		public void Add(string tag, string value)
		{
			_templates[tag] = value;
		}

		public string Resolve(string tag)
		{
			string value;
			return TryResolve(tag, out value) ? value : tag;
		}

		public bool TryResolve(string tag, out string value)
		{
			if (_templates.TryGetValue(tag, out value))
			{
				return value != null;
			}
			if (_parent != null)
			{
				return _parent.TryResolve(tag, out value);
			}
			return false;
		}

		public TemplateStack GetTemplateStack()
		{
			var stack = _parent != null ? _parent.GetTemplateStack() : new TemplateStack();
			stack.Add(new Dictionary<string, string>(_templates));
			return stack;
		}

		/// <summary>
		/// Hash of every layer's templates, so it changes whenever any text changes.
		/// </summary>
		public string Signature
		{
			get
			{
				var text = new StringBuilder();
				foreach (var layer in GetTemplateStack())
				{
					foreach (var template in layer.OrderBy(t => t.Key, StringComparer.Ordinal))
					{
						text.Append(template.Key).Append('\0').Append(template.Value).Append('\0');
					}
					text.Append('\u0001');
				}
				var hash = CryptoHash.MD5.ComputeHash(Encoding.UTF8.GetBytes(text.ToString()));
				return string.Concat(hash.Select(b => b.ToString("x2")));
			}
		}
	}

	/// <summary>
	/// Fills placeholders such as "$[Name]" in a text from a localizer.
	/// </summary>
	public static class Translator
	{
		/// <summary>
		/// The names between prefix and suffix, in order of appearance, each once.
		/// </summary>
		public static IEnumerable<string> DetermineKeys(string text, string prefix, string suffix)
		{
			var keys = new List<string>();
			if (string.IsNullOrEmpty(text))
			{
				return keys;
			}
			var start = text.IndexOf(prefix, StringComparison.Ordinal);
			while (start >= 0)
			{
				var end = text.IndexOf(suffix, start + prefix.Length, StringComparison.Ordinal);
				if (end < 0)
				{
					break;
				}
				var key = text.Substring(start + prefix.Length, end - start - prefix.Length);
				if (!keys.Contains(key))
				{
					keys.Add(key);
				}
				start = text.IndexOf(prefix, end + suffix.Length, StringComparison.Ordinal);
			}
			return keys;
		}

		/// <summary>
		/// Placeholders whose name the localizer does not know are left as they are.
		/// </summary>
		public static string Translate(string text, Localizer localizer, string prefix, string suffix)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			foreach (var key in DetermineKeys(text, prefix, suffix))
			{
				string value;
				if (localizer.TryResolve(key, out value))
				{
					text = text.Replace(prefix + key + suffix, value);
				}
			}
			return text;
		}
	}

	/// <summary>
	/// Builds one localizer per culture from the template providers: a base layer for the base
	/// culture, then a layer for each more specific culture name (e.g. "fr", then "fr-FR"). Within a
	/// layer, later providers override earlier ones.
	/// </summary>
	public class LocalizationManager
	{
		private readonly string _baseCulture;
		private readonly ITemplateProvider[] _providers;
		private readonly IDictionary<string, Localizer> _localizers = new Dictionary<string, Localizer>();

		public LocalizationManager(string baseCulture, ITemplateProvider[] providers)
		{
			_baseCulture = baseCulture;
			_providers = providers;
		}

		public Localizer GetLocalizer(CultureInfo culture)
		{
			lock (_localizers)
			{
				Localizer localizer;
				if (!_localizers.TryGetValue(culture.Name, out localizer))
				{
					localizer = Build(culture);
					_localizers[culture.Name] = localizer;
				}
				return localizer;
			}
		}

		private Localizer Build(CultureInfo culture)
		{
			var localizer = Load(_baseCulture, null);
			var names = new List<string>();
			for (var c = culture; !string.IsNullOrEmpty(c.Name); c = c.Parent)
			{
				names.Insert(0, c.Name);
			}
			foreach (var name in names.Where(n => n != _baseCulture))
			{
				localizer = Load(name, localizer);
			}
			return localizer;
		}

		private Localizer Load(string culture, Localizer parent)
		{
			var localizer = new Localizer(parent);
			foreach (var provider in _providers)
			{
				using (var set = provider.Load(culture))
				{
					if (set == null)
					{
						continue;
					}
					for (var template = set.GetNextTemplate(); template != null; template = set.GetNextTemplate())
					{
						localizer.Add(template.Tag, template.Value);
					}
				}
			}
			return localizer;
		}
	}
}
