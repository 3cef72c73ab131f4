/*
 * Saves the custom field order for an asset type through IFieldOrderService, for callers holding
 * the ManageConfig privilege.
 */
using System.Collections.Generic;
using System.Web.Http;
using ElviRa.Web.DomainServices.FieldOrder;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;
using ElviRa.Retrieval;


namespace ElviRa.Web.WebApi
{
	/// <summary>
	/// Request body: the asset type and its field names in the order to store.
	/// </summary>
	public class CustomFieldOrderRequest
	{
		public string AssetType { get; set; }
		public IEnumerable<string> Fields { get; set; }
	}

	/// <summary>
	/// Maps the AttributeDefinition asset type, exposing its ID and Name attributes.
	/// </summary>
	[AssetType("AttributeDefinition")]
	public class CustomFieldAttributeDefinition : DTO
	{
		[AttributeDefinition]
		public string ID { get; set; }

		[AttributeDefinition]
		public string Name { get; set; }
	}

	public class CustomFieldOrderController : ApiController
	{
		readonly IFieldOrderService _fieldOrderService;

		public CustomFieldOrderController(IFieldOrderService fieldOrderService)
		{
			_fieldOrderService = fieldOrderService;
		}

		[HttpPost]
		[AuthorizeApi(RequiredPrivilege = "ManageConfig")]
		public void SaveCustomFieldOrder(CustomFieldOrderRequest request)
		{
			_fieldOrderService.Save(request.AssetType, request.Fields);
		}
	}
}
