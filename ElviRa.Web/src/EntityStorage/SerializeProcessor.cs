using System;
using System.Collections;
using System.Reflection;
using ElviRa.EntityStorage.Conversion;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Writes every entity of a space with its properties. Entity values are written as their IDs,
	/// lists as lists; null values and empty lists are left out, and so is a single reference
	/// marked Reciprocal, which the list on the other side restores.
	/// </summary>
	public class SerializeProcessor {
		private readonly IImplementationMap _map;
		private readonly ITypeConverter _converter;

		public SerializeProcessor(IImplementationMap map, ITypeConverter converter) {
			_map = map;
			_converter = converter;
		}

		/// <summary>
		/// Throws SerializationFailureException for an entity or value that could not be read back.
		/// </summary>
		public void Serialize(IEntitySpace space, IEntityWriter writer) {
			foreach (var entity in space) {
				if (_map.GetEntityType(entity.Type) == null)
					throw new SerializationFailureException("No entity type " + entity.Type, null);
				writer.BeginEntity(entity.Type, entity.ID);
				foreach (var property in EntityProperties.Of(entity.GetType()))
					Write(entity, property, writer);
				writer.EndEntity();
			}
		}

		private void Write(IEntity entity, PropertyInfo property, IEntityWriter writer) {
			MethodInfo add;
			var itemType = EntityProperties.ItemType(property.PropertyType, out add);
			if (itemType == null && System.Attribute.IsDefined(property, typeof(ReciprocalAttribute)))
				return;
			var value = property.GetValue(entity, null);
			if (value == null)
				return;
			if (itemType == null) {
				writer.Property(property.Name);
				writer.Value(Text(value, property.PropertyType));
				return;
			}
			var items = (IEnumerable)value;
			if (!items.GetEnumerator().MoveNext())
				return;
			writer.Property(property.Name);
			writer.BeginList();
			foreach (var item in items)
				writer.Value(Text(item, itemType));
			writer.EndList();
		}

		private string Text(object value, Type type) {
			if (value == null)
				return null;
			if (value is IEntity)
				return ((IEntity)value).ID;
			try {
				return _converter.ToString(type, value);
			} catch (Exception ex) {
				throw new SerializationFailureException("Cannot write a " + type.Name, ex);
			}
		}
	}
}
