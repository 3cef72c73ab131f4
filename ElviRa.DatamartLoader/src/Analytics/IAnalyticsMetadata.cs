/*
 * Declares read-only analytics metadata contracts. A registry yields table descriptors, and each
 * table descriptor yields its column descriptors. Separate contracts expose Populate and
 * CompatibilityCheck, and a generic describer that tests a slice and describes it.
 */
using System.Collections.Generic;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Configuration;

namespace ElviRa.Morpheus.Analytics
{
	public interface ColumnDescriptor
	{
		string ColumnName { get; }
		string Description { get; }
		int DataType { get; }
		int Size { get; }
		int CharacterMaxLen { get; }
		int NumericPrecision { get; }
		int NumericScale { get; }
		string Explanation { get; }
		int OrdinalPosition { get; }
		int HideColumn { get; }
		string Definition { get; }
		string ColumnType { get; }
		int LinkRptID { get; }
	}

	public interface DescriptorRegistry
	{
		IEnumerable<TableDescriptor> Descriptors();
	}

	public interface IAnalyticsMetadata
	{
		void Populate();
		void CompatibilityCheck();
	}

	public interface ICustomRelationDescriber<SLICETYPE>
	{
		bool HandlesIt(SLICETYPE slice);
		AdHocRelationDescriptor DescribeIt(SLICETYPE slice);
	}

	public enum ObjectType
	{
		U=0, V=1
	}

	/// <summary>
	/// ObjectType on this interface is a string, not the ObjectType enum declared above.
	/// </summary>
	public interface TableDescriptor
	{
		string ObjectName { get; }
		string Description { get; }
		string ObjectType { get; }
		int HideObject { get; }

		IEnumerable<ColumnDescriptor> GetColumns();
	}
}
