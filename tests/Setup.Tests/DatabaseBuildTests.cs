/*
 * Writes SQL scripts into a fresh temporary folder with one subfolder and builds a BuildDatabase
 * over it to see which phase each GO-separated batch lands in. Phases are read back from the
 * enumerated BuildDatabase, skipping its first item, as a lookup from phase description to
 * file:line entries. Batches go by file-name prefix (Pre, Schema, Data, Post, Ignore) or otherwise
 * by their DDL statement, and an object created twice in one phase makes the constructor throw.
 */
using System;
using System.IO;
using System.Linq;
using ElviRa.Setup.Install;
using Xunit;

namespace Setup.Tests
{
	/// <summary>How BuildDatabase sorts the batches of the Sql2k scripts into its fourteen phases.</summary>
	public class DatabaseBuildTests : IDisposable
	{
		/// <summary>
		/// A GUID in the name gives each test instance its own folder, which Dispose deletes with
		/// everything in it.
		/// </summary>
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "Sql2k-" + Guid.NewGuid().ToString("N"));

		public DatabaseBuildTests() { Directory.CreateDirectory(Path.Combine(_dir, "Sub")); }
		public void Dispose() { Directory.Delete(_dir, true); }

		private void Script(string name, string sql) { File.WriteAllText(Path.Combine(_dir, name), sql); }

		/// <summary>Phase description -> "file:line" of each batch it holds.</summary>
		private ILookup<string, string> Phases()
		{
			// The constructor already reads and sorts the scripts: the duplicate test sees it
			// throw there.
			var build = new BuildDatabase(_dir, "Agility", null);
			// The first enumerated item is skipped and the rest are cast to SequenceBase; Filename
			// and LineNumber are public fields read by reflection, as the batch type is not named
			// here.
			return build.Skip(1).Cast<SequenceBase>()
				.SelectMany(phase => phase.Select(b => new { phase.Description, Batch = b }))
				.ToLookup(x => x.Description, x => x.Batch.GetType().GetField("Filename").GetValue(x.Batch) + ":" + x.Batch.GetType().GetField("LineNumber").GetValue(x.Batch));
		}

		[Fact]
		public void BatchesGoToThePhaseOfTheirPrefixOrTheirDdl()
		{
			Script("Pre.Setup.sql", "print 'pre'");
			Script("Schema.Rename.sql", "exec sp_rename 'a', 'b'");
			Script("Data.Load.sql", "insert dbo.T values(1)\nGO\n\ninsert dbo.T values(2)");
			Script("Post.Done.sql", "print 'post'");
			// This batch goes to no phase: fifteen batches are written, and the fourteen counted
			// at the end are all the others.
			Script("Ignore.Old.sql", "CREATE TABLE dbo.Old (ID int)");
			Script("Tables.sql", "CREATE TABLE [dbo].[Asset] (ID int)\nGO\nALTER TABLE dbo.Asset ADD CONSTRAINT PK_Asset PRIMARY KEY (ID)\nGO\nALTER TABLE dbo.Asset WITH CHECK ADD CONSTRAINT FK_Asset FOREIGN KEY (ID) REFERENCES dbo.Asset(ID)");
			// A file in a subfolder is read too and reported by its bare name; the grant, matching
			// no DDL phase, goes to Miscellaneous.
			Script(Path.Combine("Sub", "Code.sql"), "CREATE VIEW dbo.AssetView AS select 1 x\nGO\nCREATE PROCEDURE dbo.Get AS select 1\nGO\ncreate unique nonclustered index IX_A on dbo.Asset(ID)\nGO\nCREATE FUNCTION dbo.F() returns int as begin return 1 end\nGO\nCREATE TRIGGER dbo.TR ON dbo.Asset for insert as print 1\nGO\ngrant select on dbo.Asset to public");

			var phases = Phases();

			Assert.Equal(new[] { "Pre.Setup.sql:1" }, phases["Database Phase: Pre"]);
			Assert.Equal(new[] { "Schema.Rename.sql:1" }, phases["Database Phase: Schema Changes"]);
			Assert.Equal(new[] { "Data.Load.sql:1", "Data.Load.sql:3" }, phases["Database Phase: Data"]);
			Assert.Equal(new[] { "Post.Done.sql:1" }, phases["Database Phase: Post"]);
			Assert.Equal(new[] { "Tables.sql:1" }, phases["Database Phase: Tables"]);
			Assert.Equal(new[] { "Tables.sql:3" }, phases["Database Phase: Primary Keys"]);
			Assert.Equal(new[] { "Tables.sql:5" }, phases["Database Phase: Foreign Keys"]);
			Assert.Equal(new[] { "Code.sql:1" }, phases["Database Phase: Views"]);
			Assert.Equal(new[] { "Code.sql:3" }, phases["Database Phase: Stored Procedures"]);
			Assert.Equal(new[] { "Code.sql:5" }, phases["Database Phase: Indexes and Unique Constraints"]);
			Assert.Equal(new[] { "Code.sql:7" }, phases["Database Phase: Checks, Defaults, Functions"]);
			Assert.Equal(new[] { "Code.sql:9" }, phases["Database Phase: Triggers"]);
			Assert.Equal(new[] { "Code.sql:11" }, phases["Database Phase: Miscellaneous"]);
			// A lookup gives an empty sequence for a missing key, so this only shows that no batch
			// went to Special.
			Assert.Empty(phases["Phase: Special"]);
			Assert.Equal(14, phases.Sum(p => p.Count()));
		}

		[Fact]
		public void AnObjectDefinedTwiceInOnePhaseIsRefusedWithBothPlaces()
		{
			Script("A.sql", "CREATE VIEW dbo.V AS select 1 x");
			Script("B.sql", "print 1\nGO\nCREATE VIEW [V] AS select 2 x");

			var e = Assert.Throws<ApplicationException>(() => new BuildDatabase(_dir, "Agility", null));
			Assert.Contains("Object named 'V' defined multiple times", e.Message);
			Assert.Contains("A.sql (1)", e.Message);
			Assert.Contains("B.sql (3)", e.Message);
		}
	}
}
