/*
 * Loads a four-row BooleanAttribute lookup table with keys -2 (N/A), -1 (No Value), 0 (False) and
 * 1 (True). Unlike its sibling loaders, this class builds a new schema each time DesiredSchema is
 * read.
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;
using Ookii.CommandLine;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class BooleanAttribute : TableLoaderBase
		{
			public BooleanAttribute(DatamartConnection loadToConnection) : base(loadToConnection){}

			public override TableSchema DesiredSchema
			{
				get
				{
					// The key column sets HideInAdHoc to 1 and is described as Key. The
					// NVarChar(100) name column stays visible and is described as Value.
					return new TableSchema
					{
						new PKColumn("BooleanAttributeKey", SqlDbType.Int)
							{
								Description = "Key",
								HideInAdHoc = 1
							},
						new Column("BooleanAttributeName", SqlDbType.NVarChar, 100)
							{
								Description = "Value"
							}
					};
				}
			}

			protected override IDataReader GetData()
			{
				return new[]
					   {
						   new
						   {
							   BooleanAttributeKey = -2,
							   BooleanAttributeName = "N/A"
						   },
						   new
						   {
							   BooleanAttributeKey = -1,
							   BooleanAttributeName = "(No Value)"
						   },
						   new
						   {
							   BooleanAttributeKey = 0,
							   BooleanAttributeName = "False"
						   },
						   new
						   {
							   BooleanAttributeKey = 1,
							   BooleanAttributeName = "True"
						   }
					   }.AsDataReader();
			}
		}
	}
}
