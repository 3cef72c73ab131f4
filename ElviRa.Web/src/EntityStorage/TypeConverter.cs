using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElviRa.Utility.Extensions;

namespace ElviRa.EntityStorage.Conversion {
	/// <summary>
	/// Uses the [Converter] classes of an assembly first; other types use their component-model
	/// converter with the invariant culture (strings, numbers, enums, dates, colors). A nullable
	/// type converts as its underlying type. A value held as object is stored as its text.
	/// </summary>
	public class TypeConverter : ITypeConverter {
		private readonly Dictionary<Type, IConverter> _converters = new Dictionary<Type, IConverter>();
		private readonly Assembly _assembly;
		private bool _loaded;

		public TypeConverter(Assembly assembly) {
			_assembly = assembly;
		}

		/// <summary>
		/// Gives a subclass the chance to hand services to each converter before first use.
		/// </summary>
		protected virtual void Prepare(IConverter converter) {
		}

		public bool CanConvert(Type type) {
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(object) || type == typeof(string) || Find(type) != null)
				return true;
			var component = System.ComponentModel.TypeDescriptor.GetConverter(type);
			return component.CanConvertFrom(typeof(string)) && component.CanConvertTo(typeof(string));
		}

		public object FromString(Type type, string input) {
			if (input == null)
				return null;
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(object) || type == typeof(string))
				return input;
			var converter = Find(type);
			if (converter != null)
				return converter.FromString(input);
			return System.ComponentModel.TypeDescriptor.GetConverter(type).ConvertFromInvariantString(input);
		}

		public string ToString(Type type, object input) {
			if (input == null)
				return null;
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(object))
				type = input.GetType();
			if (type == typeof(string))
				return (string)input;
			var converter = Find(type);
			if (converter != null)
				return converter.ToString(input);
			var component = System.ComponentModel.TypeDescriptor.GetConverter(type);
			if (!component.CanConvertTo(typeof(string)) || !component.CanConvertFrom(typeof(string)))
				throw new NotSupportedException("No text form for " + type.FullName);
			return component.ConvertToInvariantString(input);
		}

		/// <summary>
		/// A converter for a base type or interface also serves the types below it.
		/// </summary>
		private IConverter Find(Type type) {
			lock (_converters) {
				if (!_loaded) {
					Load();
					_loaded = true;
				}
				IConverter converter;
				if (_converters.TryGetValue(type, out converter))
					return converter;
				return _converters.Where(c => c.Key.IsAssignableFrom(type)).Select(c => c.Value).FirstOrDefault();
			}
		}

		private void Load() {
			foreach (var type in _assembly.LoadableTypes()) {
				foreach (ConverterAttribute attribute in type.GetCustomAttributes(typeof(ConverterAttribute), false)) {
					var converter = (IConverter)Activator.CreateInstance(type);
					Prepare(converter);
					_converters[attribute.Type] = converter;
				}
			}
		}
	}
}
