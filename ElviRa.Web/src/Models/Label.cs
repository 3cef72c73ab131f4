/*
 * A DTO for the "Label" asset type that exposes its AssetState attribute as a byte.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Label")]
    public class Label : DTO
    {
        [AttributeDefinition("AssetState")]
        public Byte AssetState { get; set; }
    }
}
