// Stand-in for Ookii.CommandLine (not served by any registry): a small parser written from its
// callers. Positional arguments are the constructor's parameters, in order (a string[] parameter
// takes all that remain; [Optional] ones may be left out); named arguments are properties marked
// with NamedCommandLineArgumentAttribute, given as -name value, -name:value or /name. A bool
// argument given without a value is true.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Ookii.CommandLine
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NamedCommandLineArgumentAttribute : Attribute
	{
		public NamedCommandLineArgumentAttribute(string argumentName) { ArgumentName = argumentName; }
		public string ArgumentName { get; private set; }
		public object DefaultValue { get; set; }
	}

	public class CommandLineArgumentException : Exception
	{
		public CommandLineArgumentException(string message) : base(message) { }
		public CommandLineArgumentException(string message, Exception inner) : base(message, inner) { }
	}

	public class CommandLineParser<T>
	{
		private readonly ConstructorInfo _constructor;
		private readonly Dictionary<string, Tuple<PropertyInfo, NamedCommandLineArgumentAttribute>> _named =
			new Dictionary<string, Tuple<PropertyInfo, NamedCommandLineArgumentAttribute>>(StringComparer.OrdinalIgnoreCase);

		public CommandLineParser()
		{
			// The constructor with the most parameters is taken. Ookii uses the only public
			// constructor or the one marked with its constructor attribute, and fails otherwise.
			_constructor = typeof(T).GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
			foreach (var property in typeof(T).GetProperties()) {
				var attribute = property.GetCustomAttribute<NamedCommandLineArgumentAttribute>();
				if (attribute != null)
					_named.Add(attribute.ArgumentName, Tuple.Create(property, attribute));
			}
		}

		public T Parse(string[] args)
		{
			var positional = new List<string>();
			var named = new List<Tuple<PropertyInfo, NamedCommandLineArgumentAttribute, string>>();
			for (var i = 0; i < args.Length; i++) {
				var arg = args[i];
				if (arg.Length < 2 || (arg[0] != '-' && arg[0] != '/')) {
					positional.Add(arg);
					continue;
				}
				var name = arg.Substring(1);
				string value = null;
				var colon = name.IndexOf(':');
				if (colon > 0) {
					value = name.Substring(colon + 1);
					name = name.Substring(0, colon);
				}
				Tuple<PropertyInfo, NamedCommandLineArgumentAttribute> target;
				// Only property arguments are known by name here, while Ookii also accepts a
				// positional argument given by its parameter name.
				if (!_named.TryGetValue(name, out target))
					throw new CommandLineArgumentException(string.Format(CultureInfo.CurrentCulture, "Unknown argument name '{0}'.", name));
				if (value == null && target.Item1.PropertyType != typeof(bool)) {
					if (i + 1 >= args.Length)
						throw new CommandLineArgumentException(string.Format(CultureInfo.CurrentCulture, "No value was supplied for the argument '{0}'.", name));
					value = args[++i];
				}
				// A name given twice is kept twice and its last value wins. Ookii rejects a
				// duplicate argument by default.
				named.Add(Tuple.Create(target.Item1, target.Item2, value));
			}

			var parameters = _constructor.GetParameters();
			var values = new object[parameters.Length];
			var next = 0;
			// An optional parameter that is left out gets null or its type's zero value, not the
			// default declared on the parameter, which Ookii passes.
			for (var p = 0; p < parameters.Length; p++) {
				var parameter = parameters[p];
				if (parameter.ParameterType.IsArray) {
					var rest = positional.Skip(next).ToArray();
					next = positional.Count;
					if (rest.Length > 0) {
						var array = Array.CreateInstance(parameter.ParameterType.GetElementType(), rest.Length);
						for (var r = 0; r < rest.Length; r++)
							array.SetValue(Convert(rest[r], parameter.ParameterType.GetElementType(), parameter.Name), r);
						values[p] = array;
					}
				}
				else if (next < positional.Count)
					values[p] = Convert(positional[next++], parameter.ParameterType, parameter.Name);
				else if (!parameter.IsOptional)
					throw new CommandLineArgumentException(string.Format(CultureInfo.CurrentCulture, "The required argument '{0}' was not supplied.", parameter.Name));
				else if (parameter.ParameterType.IsValueType)
					values[p] = Activator.CreateInstance(parameter.ParameterType);
			}
			if (next < positional.Count)
				throw new CommandLineArgumentException(string.Format(CultureInfo.CurrentCulture, "Too many arguments were supplied: '{0}'.", positional[next]));

			var result = (T)_constructor.Invoke(values);
			foreach (var argument in _named.Values.Where(a => a.Item2.DefaultValue != null))
				Set(result, argument.Item1, argument.Item2.DefaultValue);
			foreach (var argument in named)
				Set(result, argument.Item1, argument.Item3 == null ? true : Convert(argument.Item3, argument.Item1.PropertyType, argument.Item2.ArgumentName));
			return result;
		}

		public string Usage
		{
			get
			{
				var usage = new StringBuilder("Usage: " + AppDomain.CurrentDomain.FriendlyName);
				var lines = new StringBuilder();
				foreach (var parameter in _constructor.GetParameters()) {
					usage.AppendFormat(parameter.IsOptional ? " [{0}{1}]" : " {0}{1}", parameter.Name, parameter.ParameterType.IsArray ? "..." : "");
					AppendDescription(lines, parameter.Name, parameter.GetCustomAttribute<DescriptionAttribute>());
				}
				foreach (var argument in _named.Values) {
					var type = Nullable.GetUnderlyingType(argument.Item1.PropertyType) ?? argument.Item1.PropertyType;
					usage.AppendFormat(type == typeof(bool) ? " [-{0}]" : " [-{0} <{1}>]", argument.Item2.ArgumentName, type.Name);
					AppendDescription(lines, "-" + argument.Item2.ArgumentName, argument.Item1.GetCustomAttribute<DescriptionAttribute>());
				}
				return usage.AppendLine().AppendLine().Append(lines).ToString();
			}
		}

		private static void AppendDescription(StringBuilder lines, string name, DescriptionAttribute description)
		{
			lines.AppendFormat("    {0,-16} {1}", name, description == null ? "" : description.Description).AppendLine();
		}

		private static void Set(T target, PropertyInfo property, object value)
		{
			property.GetSetMethod(true).Invoke(target, new[] { value });
		}

		private static object Convert(string value, Type type, string name)
		{
			var target = Nullable.GetUnderlyingType(type) ?? type;
			try {
				if (target.IsEnum)
					return Enum.Parse(target, value, true);
				return TypeDescriptor.GetConverter(target).ConvertFromString(null, CultureInfo.CurrentCulture, value);
			}
			catch (Exception ex) {
				throw new CommandLineArgumentException(string.Format(CultureInfo.CurrentCulture, "The value '{0}' is not valid for the argument '{1}'.", value, name), ex);
			}
		}
	}
}
