/*
 * Data shapes of an activity: headers, provider, body with actor, verb, object and targets, and
 * asset DTOs filled from the attributes their members name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using ElviRa.Retrieval;

namespace ElviRa.EventStore.ActivityStreams
{
	public class ActivityHeaders
	{
		public string Project { get; set; }
		public int Version { get; set; }
		public Guid SourceGUID { get; set; }
		public long SecurityMask { get; set; }
	}

	public class ActivityProvider
	{
		public string Stream { get; set; }
		public Guid GUID { get; set; }
	}

	/// <summary>
	/// KnownType lists the concrete types that may stand behind the interface-typed object and
	/// target members during data-contract serialization.
	/// </summary>
	[KnownType(typeof(AssetDTO))]
	[KnownType(typeof(MemberDTO))]
	[KnownType(typeof(WorkItemDTO))]
	[KnownType(typeof(Change))]
	[KnownType(typeof(Parent))]
	[KnownType(typeof(TerseChange))]
	[KnownType(typeof(GenericDTO))]
	[KnownType(typeof(LinkDTO))]
	public class ActivityBody
	{
		public MemberDTO actor;
		public Verb verb;
		public IActivityObject @object;
		public DateTime time;
		public string summary;
		/// <summary>
		/// The provider is written without a type name even when the serializer is set to emit
		/// them.
		/// </summary>
		[JsonProperty(TypeNameHandling = TypeNameHandling.None)]
		public ActivityProvider provider;

		public Guid id;

		/// <summary>
		/// Starts as an empty list so handlers can add targets without a null check.
		/// </summary>
		public List<ITargetObject> target = new List<ITargetObject>();
	}
	
	/// <summary>
	/// Each property is filled from the attribute named in its AttributeDefinition, and Oid marks
	/// the property that takes the asset's id.
	/// </summary>
	[AssetType("Member")]
	public class MemberDTO : IActivityObject
	{
		[Oid]
		public string id { get; set; }
		[AttributeDefinition("AssetType")]
		public string assetType { get; set; }
		[AttributeDefinition("Name")]
		public string displayName { get; set; }
		[AttributeDefinition("Username")]
		public string username { get; set; }
		[AttributeDefinition("Email")]
		public string email { get; set; }
		[AttributeDefinition("Avatar.ID")]
		public string avatar { get; set; }
	}

	[AssetType("BaseAsset")]
	public class AssetDTO : IActivityObject
	{
		[Oid]
		public string id { get; set; }
		[AttributeDefinition("AssetType")]
		public string assetType { get; set; }
		[AttributeDefinition("Name")]
		public string displayName { get; set; }
		[AttributeDefinition("AssetState")]
		public string assetState { get; set; }
	}
	
	/// <summary>
	/// Beyond AssetDTO's fields it adds number, scope, team and a color name read through the
	/// Epic.Category.ColorName path.
	/// </summary>
	[AssetType("Workitem")]
	public class WorkItemDTO : IActivityObject
	{
		[Oid]
		public string id { get; set; }
		[AttributeDefinition("AssetType")]
		public string assetType { get; set; }
		[AttributeDefinition("Name")]
		public string displayName { get; set; }
		[AttributeDefinition("Number")]
		public string number { get; set; }
		[AttributeDefinition("AssetState")]
		public string assetState { get; set; }
		[AttributeDefinition("Scope")]
		public string scope { get; set; }
		[AttributeDefinition("Epic.Category.ColorName")]
		public string colorName { get; set; }
		[AttributeDefinition("Team")]
		public string team { get; set; }
	}

	/// <summary>
	/// Unlike MemberDTO, AssetDTO and WorkItemDTO, it has no AssetType attribute; it carries the
	/// URL alongside id, type and name.
	/// </summary>
	public class LinkDTO : IActivityObject
	{
		[Oid]
		public string id { get; set; }
		[AttributeDefinition("AssetType")]
		public string assetType { get; set; }
		[AttributeDefinition("Name")]
		public string displayName { get; set; }
		[AttributeDefinition("URL")]
		public string url { get; set; }
	}

	/// <summary>
	/// Minimal shape with only id, asset type and name.
	/// </summary>
	public class GenericDTO : IActivityObject
	{
		[Oid]
		public string id { get; set; }
		[AttributeDefinition("AssetType")]
		public string assetType { get; set; }
		[AttributeDefinition("Name")]
		public string displayName { get; set; }
	}

	/// <summary>
	/// Its displayName is read from OwnedByScope.Name rather than from the asset's own Name.
	/// </summary>
	public class SchemeDTO : IActivityObject
	{
		[Oid]
		public string id { get; set; }
		[AttributeDefinition("AssetType")]
		public string assetType { get; set; }
		[AttributeDefinition("OwnedByScope.Name")]
		public string displayName { get; set; }
	}

	/// <summary>
	/// Adds no members; it shares AssetDTO's fields and the same BaseAsset asset type.
	/// </summary>
	[AssetType("BaseAsset")]
	public class OkrAssetDTO : AssetDTO
	{

	}

	[AssetType("OkrSession")]
	public class OkrSessionDTO : IActivityObject
	{
		[Oid]
		public string id { get; set; }
		[AttributeDefinition("AssetType")]
		public string assetType { get; set; }
		[AttributeDefinition("Name")]
		public string displayName { get; set; }
		[AttributeDefinition("AssetState")]
		public string assetState { get; set; }
	}

	/// <summary>
	/// Full change target with both values, typed object so they can hold an activity object or
	/// plain display text.
	/// </summary>
	public class Change : ITargetObject
	{
		public string Name { get; set; }
		public object NewValue { get; set; }
		public object OldValue { get; set; }
		public string Verb { get; set; }
		public string Summary { get; set; }
	}

	/// <summary>
	/// CreateOrUpdateHandler uses this for long-text attributes, whose values are left out.
	/// </summary>
	public class TerseChange : ITargetObject
	{
		public string Name { get; set; }
		public string Verb { get; set; }
		public string Summary { get; set; }
	}

	/// <summary>
	/// Target naming a related asset, with its activity object in Value.
	/// </summary>
	public class Parent : ITargetObject
	{
		public string Name { get; set; }
		public string Verb { get; set; }
		public string Summary { get; set; }
		public IActivityObject Value { get; set; }
	}
}
