/*
 * Turns the parser's begin, property, value and end calls into entities of a space and their
 * property values. A stack of frames follows the nesting of entities and lists, and each value
 * goes to the frame on top. Assignments are queued as closures and run only in Close, so Close
 * must come after the whole text has been read. Faults go through the virtual Fail, and each
 * caller returns right after it, so an override that does not throw, such as SafeParseProcessor's,
 * just drops that value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElviRa.EntityStorage.Conversion;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Builds the entities the parser reads into a space. Entities are made as they are read;
	/// property values are set in Close, in the order of the text, so a value may name an entity
	/// written further on. A value for an entity property is the ID of an entity of the space,
	/// or an inline entity; an inline entity with no ID gets one made from its owner's. Any
	/// fault throws a FormatException.
	/// </summary>
	public class ParseProcessor : IParseProcessor {
		/// <summary>
		/// One level of nesting. An entity frame holds the entity, its pending property name and
		/// the next shorthand slot; a list frame holds only List. Entity stays null when the type
		/// was unknown.
		/// </summary>
		private sealed class Frame {
			public IEntity Entity;
			public string Property;
			public string[] ShortHand;
			public int Positional;
			public List<object> List;
		}

		/// <summary>
		/// Marks a nested entity of unknown type, so it is dropped from lists and properties
		/// instead of being assigned as null.
		/// </summary>
		private static readonly object Skipped = new object();

		private readonly IImplementationMap _map;
		private readonly IEntitySpace _space;
		private readonly ITypeConverter _converter;
		private readonly Stack<Frame> _frames = new Stack<Frame>();
		private readonly List<Action> _assignments = new List<Action>();
		private int _anonymous;

		public ParseProcessor(IImplementationMap map, IEntitySpace space, ITypeConverter converter) {
			_map = map;
			_space = space;
			_converter = converter;
		}

		/// <summary>
		/// Reports a fault; whatever it concerns is left out.
		/// </summary>
		protected virtual void Fail(string message) {
			throw new FormatException(message);
		}

		public void BeginEntity(string type, string id) {
			var frame = new Frame();
			var entityType = _map.GetEntityType(type);
			if (entityType == null) {
				Fail("Unknown entity type " + type);
			} else {
				if (id == null) {
					var owner = _frames.FirstOrDefault(f => f.Entity != null);
					// The counter is shared by the whole parse, so the IDs stay distinct. For
					// example, inside entity "B1" while filling "Columns", with the counter
					// reaching 3 this gives "B1.Columns.3"; a top-level entity of type "Column"
					// would get "Column.3".
					id = (owner != null ? owner.Entity.ID + "." + owner.Property : type) + "." + ++_anonymous;
				}
				frame.Entity = _space.New(entityType, id);
				var shortHand = (ShortHandAttribute)System.Attribute.GetCustomAttribute(entityType, typeof(ShortHandAttribute));
				if (shortHand != null)
					frame.ShortHand = shortHand.Properties;
			}
			_frames.Push(frame);
		}

		public void Property(string name) {
			_frames.Peek().Property = name;
		}

		public void Value(string value) {
			Put(value);
		}

		public void BeginList() {
			_frames.Push(new Frame { List = new List<object>() });
		}

		public void EndList() {
			Put(_frames.Pop().List);
		}

		public void EndEntity() {
			var frame = _frames.Pop();
			// A top-level entity is already in the space and goes nowhere else; a nested one
			// becomes a value of the frame below it.
			if (_frames.Count > 0)
				Put(frame.Entity ?? Skipped);
		}

		public void Close() {
			foreach (var assignment in _assignments)
				assignment();
			// Clearing keeps a second Close from running the same assignments again.
			_assignments.Clear();
		}

		private void Put(object raw) {
			var top = _frames.Peek();
			if (top.List != null) {
				if (raw != Skipped)
					top.List.Add(raw);
				return;
			}
			var property = top.Property;
			// The name is used once, so the next value without a name goes to the next shorthand
			// property.
			top.Property = null;
			if (top.Entity == null || raw == Skipped)
				return;
			if (property == null) {
				if (top.ShortHand == null || top.Positional >= top.ShortHand.Length) {
					Fail("Too many values for " + top.Entity.Type + " " + top.Entity.ID);
					return;
				}
				// With ShortHand("Name", "Color"), the first unnamed value goes to Name, the
				// second to Color, and a third fails.
				property = top.ShortHand[top.Positional++];
			}
			var entity = top.Entity;
			_assignments.Add(() => Assign(entity, property, raw));
		}

		private void Assign(IEntity entity, string name, object raw) {
			var property = entity.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property == null) {
				Fail("Unknown property " + name + " of " + entity.Type);
				return;
			}
			MethodInfo add;
			var itemType = EntityProperties.ItemType(property.PropertyType, out add);
			object value;
			if (itemType != null) {
				var target = property.GetValue(entity, null);
				// A collection property is filled through its add method and needs no setter; a
				// single value is wrapped so that it is added as one item.
				foreach (var item in raw as List<object> ?? new List<object> { raw })
					if (Convert(item, itemType, out value))
						add.Invoke(target, new[] { value });
				return;
			}
			if (!property.CanWrite) {
				Fail("Property " + name + " of " + entity.Type + " cannot be set");
				return;
			}
			if (Convert(raw, property.PropertyType, out value))
				property.SetValue(entity, value, null);
		}

		private bool Convert(object raw, Type type, out object value) {
			value = null;
			// A null value counts as a success and is set or added as null.
			if (raw == null)
				return true;
			if (raw is List<object>) {
				Fail("A list given for a single " + type.Name);
				return false;
			}
			// A string for an entity-typed target is an ID looked up in the space; the entity must
			// then also be of the target type.
			if (raw is string && typeof(IEntity).IsAssignableFrom(type)) {
				if (!_space.Exists((string)raw)) {
					Fail("Unknown entity " + raw);
					return false;
				}
				raw = _space.Get<IEntity>((string)raw);
			}
			if (raw is IEntity) {
				if (!type.IsInstanceOfType(raw)) {
					Fail(((IEntity)raw).ID + " is not a " + type.Name);
					return false;
				}
				value = raw;
				return true;
			}
			try {
				value = _converter.FromString(type, (string)raw);
				return true;
			} catch (Exception ex) {
				Fail("Cannot read \"" + raw + "\" as " + type.Name + ": " + ex.Message);
				return false;
			}
		}
	}
}
