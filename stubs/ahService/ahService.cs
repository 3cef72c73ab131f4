// Stand-in for the analytics server's libraries (ahService, ahInterface), which no registry serves:
// a plain in-memory metadata catalogue, shared by every ahMetadata and ahInterface in the process,
// that lets the datamart loader's analytics sync run. It holds what an installed analytics instance
// holds at the start: the datamart registered as source database "V1Datamart" and the roles
// "V1Admin" and "V1Users" of organization 1. Objects, columns, relations and users are added,
// changed and removed as called; a failure is reported through the ref message, as the callers
// expect. Nothing is kept between runs.
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;

namespace ahService
{
	public static class ahUtility
	{
		public static string InstancePhysicalPath { get; set; }
	}

	public class ahSettings
	{
		// The analytics instance's settings file, which names its metadata connection.
		public string MetadataConnection
		{
			get { return Path.Combine(ahUtility.InstancePhysicalPath ?? ".", "_Definitions", "_Settings.lgx"); }
		}
	}

	public class ahMetadata
	{
		public ahMetadata(string metadataConnection) { }

		public DataTable GetObjectColumns(int objectId, bool includeHidden)
		{
			return Catalogue.Select(Catalogue.Columns, "ObjectID", objectId);
		}

		public DataTable GetRelations(int databaseId)
		{
			return Catalogue.Select(Catalogue.Relations, "DatabaseID", databaseId);
		}

		public DataTable GetFilters(int databaseId)
		{
			return Catalogue.Select(Catalogue.Filters, "DatabaseID", databaseId);
		}

		public int InsertObject(XmlElement objectElement, ref string message, bool createColumns)
		{
			return Catalogue.Insert(Catalogue.Objects, objectElement, "DatabaseID", "ObjectName", ref message);
		}

		public int InsertColumn(XmlElement columnElement, ref string message)
		{
			return Catalogue.Insert(Catalogue.Columns, columnElement, "ObjectID", "ColumnName", ref message);
		}
	}

	internal static class Catalogue
	{
		public static readonly DataTable Databases = Table("DatabaseID", "Description");
		public static readonly DataTable Roles = Table("RoleID", "GroupID", "RoleName");
		public static readonly DataTable Objects = Table("ObjectID", "DatabaseID", "ObjectName");
		public static readonly DataTable Columns = Table("ColumnID", "ObjectID", "ColumnName");
		public static readonly DataTable Relations = Table("JoinRelationID", "DatabaseID", "RelationName");
		public static readonly DataTable Filters = Table("FilterID", "DatabaseID", "FilterName");
		public static readonly DataTable Users = Table("UserID", "GroupID", "UserName");

		static Catalogue()
		{
			Databases.Rows.Add(1, "V1Datamart");
			Roles.Rows.Add(2, 1, "V1Admin");
			Roles.Rows.Add(3, 1, "V1Users");
		}

		// The first column is the row's id; columns named ...ID hold ids, the others text.
		private static DataTable Table(params string[] columns)
		{
			var table = new DataTable();
			foreach (var column in columns)
				table.Columns.Add(column, column.EndsWith("ID") ? typeof(int) : typeof(string));
			table.Columns[0].AutoIncrement = true;
			table.Columns[0].AutoIncrementSeed = 1;
			return table;
		}

		public static DataTable Select(DataTable table, string column, int value)
		{
			var result = table.Clone();
			foreach (var row in table.Rows.Cast<DataRow>().Where(r => (int)r[column] == value))
				result.ImportRow(row);
			return result;
		}

		public static DataRow Find(DataTable table, int id)
		{
			return table.Rows.Cast<DataRow>().FirstOrDefault(r => (int)r[0] == id);
		}

		public static int Add(DataTable table, int owner, string name, string ownerColumn, string nameColumn, ref string message)
		{
			if (table.Rows.Cast<DataRow>().Any(r => (int)r[ownerColumn] == owner && string.Equals((string)r[nameColumn], name, StringComparison.OrdinalIgnoreCase))) {
				message = string.Format("{0} '{1}' already exists.", nameColumn, name);
				return 0;
			}
			var row = table.NewRow();
			row[ownerColumn] = owner;
			row[nameColumn] = name;
			table.Rows.Add(row);
			return (int)row[0];
		}

		public static int Insert(DataTable table, XmlElement element, string ownerColumn, string nameColumn, ref string message)
		{
			int owner;
			if (!int.TryParse(element.GetAttribute(ownerColumn), out owner)) {
				message = ownerColumn + " is missing.";
				return 0;
			}
			var id = Add(table, owner, element.GetAttribute(nameColumn), ownerColumn, nameColumn, ref message);
			if (id != 0)
				Set(Find(table, id), element);
			return id;
		}

		// Copies the element's other attributes into the row, adding text columns as needed.
		public static void Set(DataRow row, XmlElement element)
		{
			foreach (XmlAttribute attribute in element.Attributes) {
				if (attribute.Name == row.Table.Columns[0].ColumnName || row.Table.Columns.IndexOf(attribute.Name) == 1)
					continue;
				if (!row.Table.Columns.Contains(attribute.Name))
					row.Table.Columns.Add(attribute.Name, typeof(string));
				row[attribute.Name] = attribute.Value;
			}
		}

		public static void Remove(DataTable table, int id, string what, ref string message)
		{
			var row = Find(table, id);
			if (row == null)
				message = string.Format("{0} {1} does not exist.", what, id);
			else
				table.Rows.Remove(row);
		}
	}
}

namespace ahInterface
{
	using ahService;

	public class ahInterface
	{
		public ahInterface(string instancePath) { }

		public DataTable GetDatabaseList()
		{
			return Catalogue.Databases.Copy();
		}

		public DataTable GetOrganizationRoles(int groupId)
		{
			return Catalogue.Select(Catalogue.Roles, "GroupID", groupId);
		}

		public DataTable GetObjects(int databaseId)
		{
			return Catalogue.Select(Catalogue.Objects, "DatabaseID", databaseId);
		}

		public DataRow GetColumnDetails(int columnId)
		{
			return Catalogue.Find(Catalogue.Columns, columnId);
		}

		public int InsertColumn(XmlElement columnElement, ref string message)
		{
			return Catalogue.Insert(Catalogue.Columns, columnElement, "ObjectID", "ColumnName", ref message);
		}

		public void UpdateColumn(XmlElement columnElement, ref string message)
		{
			int columnId;
			var row = int.TryParse(columnElement.GetAttribute("ColumnID"), out columnId) ? Catalogue.Find(Catalogue.Columns, columnId) : null;
			if (row == null)
				message = "Column " + columnElement.GetAttribute("ColumnID") + " does not exist.";
			else
				Catalogue.Set(row, columnElement);
		}

		public void RemoveColumn(int columnId, ref string message)
		{
			Catalogue.Remove(Catalogue.Columns, columnId, "Column", ref message);
		}

		public int CreateUser(int groupId, string userName, string firstName, string lastName, string email, string password, string[] roleIds, bool loginDisabled, bool mustChangePassword, ref string message)
		{
			return Catalogue.Add(Catalogue.Users, groupId, userName, "GroupID", "UserName", ref message);
		}

		public void UpdateUser(int userId, string firstName, string lastName, string email, string[] removeRoleIds, string[] addRoleIds, string password, bool keepPassword, bool loginDisabled, string userName, bool mustChangePassword)
		{
			var row = Catalogue.Find(Catalogue.Users, userId);
			if (row != null)
				row["UserName"] = userName;
		}

		public void RemoveUser(int userId, bool removeReports)
		{
			string message = null;
			Catalogue.Remove(Catalogue.Users, userId, "User", ref message);
		}

		public void InsertRelationship(string name, int object1Id, string relationType, int object2Id, int databaseId, bool autoReverse, string object1Label, string object2Label, string[] object1ColumnIds, string[] object2ColumnIds, ref string message)
		{
			Catalogue.Add(Catalogue.Relations, databaseId, name, "DatabaseID", "RelationName", ref message);
		}

		public void UpdateRelationship(int relationId, string name, int object1Id, string relationType, int object2Id, int databaseId, bool autoReverse, string object1Label, string object2Label, string[] object1ColumnIds, string[] object2ColumnIds, ref string message)
		{
			var row = Catalogue.Find(Catalogue.Relations, relationId);
			if (row == null)
				message = "Relation " + relationId + " does not exist.";
			else
				row["RelationName"] = name;
		}

		public void RemoveRelationship(int relationId, ref string message)
		{
			Catalogue.Remove(Catalogue.Relations, relationId, "Relation", ref message);
		}
	}
}
