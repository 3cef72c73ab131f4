/*
 * Holds the request fields read by the request menu actions, each mapped by AttributeDefinition to
 * an attribute of the Request asset type.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Request")]
    public class RequestActionMenuDto {
        [Oid] public string OidToken { get; set; }
        [AttributeDefinition("AssetState")] public AssetState AssetState { get; set; }
        /// <summary>
        /// Derived rather than fetched: true only when AssetState equals Template. It decides which
        /// copy, generate and watch entries are visible.
        /// </summary>
        public bool IsTemplate { get { return AssetState == AssetState.Template; } }
        [AttributeDefinition("IsReadOnly")] public bool IsReadOnly { get; set; }
        [AttributeDefinition("CheckInactivate")]  public bool CheckInactivate { get; set; }
        [AttributeDefinition("CheckReactivate")]  public bool CheckReactivate { get; set; }
        [AttributeDefinition("IsDeletable")] public bool IsDeletable { get; set; }
        [AttributeDefinition("Scope")] public Oid Scope { get; set; }
        [AttributeDefinition("CheckCopy")]  public bool CheckCopy { get; set; }
    }
}
