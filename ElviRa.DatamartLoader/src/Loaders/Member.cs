/*
 * Specifies the Member dimension from the Member and BaseAsset tables, keeping only rows in three
 * asset states. Each row carries the name, username, nickname as ShortName, nullable phone and
 * email, asset state and custom fields for Member.
 */
using System.Collections.Generic;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Member : DimensionSpecification
        {
            public Member(ICustomConfiguration customConfig, IEnumerable<DimensionSpecification> customListsDimensions) : base("Member")
            {
                SourceTables = new[] { "Member", "BaseAsset" };
                // 64, 128 and 255 are the Active, Closed and Deleted keys in the AssetState
                // dimension, so Future, Dead, Template, Epic and N/A rows are left out.
                WhereClause = "where AssetState in (64, 128, 255)";
                AddStringField("Name", "BaseAsset.Name");
                AddField(new UsernameFieldSpecification(this, "Username"));
                AddStringField("ShortName", "Member.Nickname");
                AddStringField("Phone", "Member.Phone").Nullable();
                // The email column is described as Email, while its source column is Member.Email.
                AddStringField("EMail", "Member.Email", "Email").Nullable();
                AddAssetState();
                AddCustomFields(customConfig, customListsDimensions, new[] { "Member" });
            }
        }
    }
}
