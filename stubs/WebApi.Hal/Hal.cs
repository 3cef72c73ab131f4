// Stand-in for WebApi.Hal, which no registry serves: written from its callers in the Slack
// integration module. A Representation is written as its own properties plus "_links" (self and
// the links its CreateHypermedia adds, keyed by rel); a list representation puts its items under
// "_embedded", keyed by the items' rel. Link hrefs may hold {name} templates, filled by CreateLink.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace WebApi.Hal
{
	public class Link
	{
		public Link(string rel, string href, string title = null)
		{
			Rel = rel;
			Href = href;
			Title = title;
		}

		public string Rel { get; set; }
		public string Href { get; set; }
		public string Title { get; set; }
		public bool IsTemplated => Href != null && Href.Contains("{");

		public Link CreateLink() => new Link(Rel, Href, Title);

		/// <summary>Fills each {name} of the href with the value of the same-named property of parameters.</summary>
		public Link CreateLink(object parameters)
		{
			var values = parameters.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(parameters), StringComparer.OrdinalIgnoreCase);
			var href = Regex.Replace(Href, @"\{(\w+)\}", m => values.TryGetValue(m.Groups[1].Value, out var v) ? Uri.EscapeDataString(Convert.ToString(v)) : m.Value);
			return new Link(Rel, href, Title);
		}
	}

	public abstract class Representation
	{
		[JsonIgnore] public string Rel { get; set; }
		[JsonIgnore] public string Href { get; set; }
		[JsonIgnore] public IList<Link> Links { get; } = new List<Link>();

		/// <summary>
		/// This stub gives the method a virtual empty body, so a subclass that does not override it
		/// is written with only its self link; in WebApi.Hal the method is abstract and every
		/// representation must implement it.
		/// </summary>
		protected virtual void CreateHypermedia() { }

		internal void BuildLinks()
		{
			Links.Clear();
			CreateHypermedia();
		}
	}

	public abstract class SimpleListRepresentation<T> : Representation where T : Representation
	{
		protected SimpleListRepresentation(IList<T> list)
		{
			ResourceList = list;
		}

		[JsonIgnore] public IList<T> ResourceList { get; }
	}

	/// <summary>Writes representations as HAL; everything else as plain JSON.</summary>
	public class JsonHalMediaTypeFormatter : JsonMediaTypeFormatter
	{
		public JsonHalMediaTypeFormatter()
		{
			SupportedMediaTypes.Clear();
			SupportedMediaTypes.Add(new MediaTypeHeaderValue("application/hal+json"));
			SerializerSettings.Converters.Add(new RepresentationConverter());
		}
	}

	internal class RepresentationConverter : JsonConverter
	{
		public override bool CanRead => false;
		public override bool CanConvert(Type objectType) => typeof(Representation).IsAssignableFrom(objectType);
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) => throw new NotSupportedException();

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var representation = (Representation)value;
			representation.BuildLinks();
			writer.WriteStartObject();

			var links = new List<Link>();
			if (representation.Href != null) links.Add(new Link("self", representation.Href));
			links.AddRange(representation.Links);
			writer.WritePropertyName("_links");
			writer.WriteStartObject();
			foreach (var group in links.GroupBy(l => l.Rel))
			{
				writer.WritePropertyName(group.Key);
				if (group.Count() > 1) writer.WriteStartArray();
				foreach (var link in group) WriteLink(writer, link);
				if (group.Count() > 1) writer.WriteEndArray();
			}
			writer.WriteEndObject();

			var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(value.GetType());
			foreach (var property in contract.Properties.Where(p => !p.Ignored && p.Readable))
			{
				writer.WritePropertyName(property.PropertyName);
				serializer.Serialize(writer, property.ValueProvider.GetValue(value));
			}

			var items = value.GetType().GetProperty("ResourceList")?.GetValue(value) as IEnumerable<Representation>;
			if (items != null)
			{
				writer.WritePropertyName("_embedded");
				writer.WriteStartObject();
				foreach (var group in items.GroupBy(i => i.Rel ?? "items"))
				{
					writer.WritePropertyName(group.Key);
					serializer.Serialize(writer, group.ToList());
				}
				writer.WriteEndObject();
			}
			writer.WriteEndObject();
		}

		private static void WriteLink(JsonWriter writer, Link link)
		{
			writer.WriteStartObject();
			writer.WritePropertyName("href");
			writer.WriteValue(link.Href);
			if (link.Title != null)
			{
				writer.WritePropertyName("title");
				writer.WriteValue(link.Title);
			}
			if (link.IsTemplated)
			{
				writer.WritePropertyName("templated");
				writer.WriteValue(true);
			}
			writer.WriteEndObject();
		}
	}
}
