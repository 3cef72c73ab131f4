/*
 * Exercises setup's install steps and rules. These cover web.config rewriting on commit versus
 * rollback, accepting or refusing a database server by its version against a known-versions table,
 * which product may upgrade which, restoring a folder when its copy fails, keeping an ngen root
 * when the install commits, and leaving saved views without columns unchanged. Each step runs
 * under an invisible progress monitor that logs to a file in the temp folder. Each file-based test
 * works in its own GUID-named temp folder and deletes it at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Xml;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Setup;
using ElviRa.Setup.Configuration;
using ElviRa.Setup.Install;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;
using Xunit;

namespace Setup.Tests
{
	/// <summary>The web.config fixups, the version checks and the product upgrade rules.</summary>
	public class RulesTests
	{
		private static ProgressMonitor Monitor()
		{
			return new InvisibleProgressMonitor("test", new Logger(Path.Combine(Path.GetTempPath(), "setup-tests.log")));
		}

		[Fact]
		public void WebConfigFixupsApplyAtCommitAndLeaveTheFileAloneOnRollback()
		{
			string dir = Path.Combine(Path.GetTempPath(), "Web-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string webconfig = Path.Combine(dir, "web.config");
			const string original = "<configuration><appSettings><add key='Version' value='' /></appSettings>"
				+ "<system.web><compilation debug='true' /><trace enabled='true' /></system.web></configuration>";
			File.WriteAllText(webconfig, original);
			// A factory gives each step its own ordered dictionary, keeping the XPath entries in
			// the order written, so whatever the first step does to its copy cannot reach the
			// second.
			Func<IDictionary> config = () => new OrderedDictionary {
				{ "//appSettings/add[@key='Version']/@value", "16.1.0.0" },
				{ "//appSettings/add[@key='ConnectionString']/@value", "Server=db" } };

			// Execute followed by Rollback must leave the file's text exactly as it was written
			// above.
			var rolledBack = new FixupWebConfig(dir, config(), "Agility");
			rolledBack.Execute(Monitor());
			rolledBack.Rollback(Monitor());
			Assert.Equal(original, File.ReadAllText(webconfig));

			var fixup = new FixupWebConfig(dir, config(), "Agility");
			fixup.Execute(Monitor());
			fixup.Commit(Monitor());
			var doc = new XmlDocument();
			doc.Load(webconfig);
			Assert.Equal("16.1.0.0", doc.SelectSingleNode("//appSettings/add[@key='Version']/@value").Value);
			Assert.Equal("Server=db", doc.SelectSingleNode("//appSettings/add[@key='ConnectionString']/@value").Value);
			// Besides the two appSettings values, commit also turns debug compilation off, removes
			// trace, adds customErrors with mode RemoteOnly and names the forms cookie after the
			// instance, none of which the dictionary asked for.
			Assert.Equal("false", doc.SelectSingleNode("/configuration/system.web/compilation/@debug").Value);
			Assert.Null(doc.SelectSingleNode("/configuration/system.web/trace"));
			Assert.Equal("RemoteOnly", doc.SelectSingleNode("/configuration/system.web/customErrors/@mode").Value);
			Assert.Equal(".AUTH.Agility", doc.SelectSingleNode("/configuration/system.web/authentication/forms/@name").Value);
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// min, warnBelow and max bound the accepted range, and an entry with an Error element
		/// rejects that exact version with its own message.
		/// </summary>
		private const string KnownSqlVersions = @"<Setup.KnownSqlVersions min='13.0' warnBelow='14.0' max='16.0' valuefactorytype='ElviRa.Morpheus.Setup.Configuration.SupportedVersionFactory, Setup'>
			<entry><key>13.0</key><value><Version>13.0</Version><Display>SQL Server 2016</Display></value></entry>
			<entry><key>14.0</key><value><Version>14.0</Version><Display>SQL Server 2017</Display></value></entry>
			<entry><key>15.0.1</key><value><Version>15.0.1</Version><Display>SQL Server 2019 RTM</Display><Error>Please apply a cumulative update.</Error></value></entry>
			<entry><key>16.0</key><value><Version>16.0</Version><Display>SQL Server 2022</Display></value></entry>
			</Setup.KnownSqlVersions>";

		/// <summary>
		/// Each row gives a version, whether it is accepted and the expected message. 12.0 is below
		/// min and refused. 13.0 is accepted with a warning because it is under warnBelow 14.0.
		/// 15.0.2000.5 passes with no message. The listed 15.0.1 is refused with its Error text.
		/// 17.0 is above max 16.0 yet accepted with a message. A missing ProductVersion is accepted
		/// with a message.
		/// </summary>
		[Theory]
		[InlineData("12.0.6024.0", false, "This application requires SQL Server 2016 or greater.")]
		[InlineData("13.0.5026.0", true, "This application is not supported below SQL Server 2017.")]
		[InlineData("15.0.2000.5", true, null)]
		[InlineData("15.0.1", false, "Please apply a cumulative update.")]
		[InlineData("17.0.1", true, "This application is not supported above SQL Server 2022.")]
		[InlineData(null, true, "Unable to determine SQL Server's version.")]
		public void SqlServerVersionCheck(string productVersion, bool accepted, string message)
		{
			var doc = new XmlDocument();
			doc.LoadXml(KnownSqlVersions);
			// The private static table is replaced so the check reads the table above instead of
			// any table already set.
			typeof(GlobalBase).GetField("_supportedSqlServer", BindingFlags.NonPublic | BindingFlags.Static)
				.SetValue(null, new SupportedVersions(doc.DocumentElement));
			var serverinfo = new Hashtable();
			if (productVersion != null)
				serverinfo["ProductVersion"] = productVersion;

			string actual;
			Assert.Equal(accepted, GlobalBase.CheckServerVersion(serverinfo, out actual));
			Assert.Equal(message, actual);
		}

		private static Product Make(string name)
		{
			// Product types are looked up by name in the setup assembly, and each type's ToString
			// must return that same name.
			return (Product)Activator.CreateInstance(typeof(GlobalBase).Assembly.GetType("Setup." + name), true);
		}

		/// <summary>
		/// Rows read new, old, allowed. Team over Team and Catalyst over Team are allowed, while
		/// Team over Catalyst and Catalyst over Enterprise are not. Enterprise over Ultimate and
		/// Ultimate over Team are both allowed.
		/// </summary>
		[Theory]
		[InlineData("Team", "Team", true)]
		[InlineData("Team", "Catalyst", false)]
		[InlineData("Catalyst", "Team", true)]
		[InlineData("Catalyst", "Enterprise", false)]
		[InlineData("Enterprise", "Ultimate", true)]
		[InlineData("Ultimate", "Team", true)]
		public void ProductUpgradeRules(string newProduct, string oldProduct, bool allowed)
		{
			Assert.Equal(allowed, Make(newProduct).CanUpgradeFrom(Make(oldProduct)));
			Assert.Equal(newProduct, Make(newProduct).ToString());
		}

		[Fact]
		public void FolderIsRestoredWhenItsCopyFails()
		{
			string dir = Path.Combine(Path.GetTempPath(), "Folder-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "new"));
			Directory.CreateDirectory(Path.Combine(dir, "web"));
			File.WriteAllText(Path.Combine(dir, "new", "a.txt"), "new");
			File.WriteAllText(Path.Combine(dir, "new", "b.txt"), "new");
			File.WriteAllText(Path.Combine(dir, "web", "a.txt"), "old");

			// Holding b.txt open with FileShare.None makes its copy fail. The step must then throw
			// ExecutePhaseErrors and put the target folder back, leaving only the old a.txt with
			// its old text.
			using (new FileStream(Path.Combine(dir, "new", "b.txt"), FileMode.Open, FileAccess.Read, FileShare.None))
				Assert.Throws<ExecutePhaseErrors>(() => new InstallFolder(Path.Combine(dir, "new"), Path.Combine(dir, "web"), null, new List<string>()).ExecuteTransacted(Monitor()));

			Assert.Equal(new[] { "a.txt" }, Array.ConvertAll(Directory.GetFiles(Path.Combine(dir, "web")), Path.GetFileName));
			Assert.Equal("old", File.ReadAllText(Path.Combine(dir, "web", "a.txt")));
			Directory.Delete(dir, true);
		}

		[Fact]
		public void NgenRootIsKeptWhenTheInstallCommits()
		{
			string dir = Path.Combine(Path.GetTempPath(), "Ngen-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string sample = Path.Combine(dir, "web.config");
			File.WriteAllText(sample, "<configuration><runtime><assemblyBinding xmlns='urn:schemas-microsoft-com:asm.v1' /></runtime></configuration>");

			var root = new CreateNgenRoot(dir, new Version(16, 1, 0, 0), new[] { "System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" }, sample);
			// ExecuteTransacted carries the step through to commit, and afterwards both the root
			// file and its .config must still exist.
			root.ExecuteTransacted(Monitor());

			Assert.True(File.Exists(root.FileName));
			Assert.True(File.Exists(root.FileName + ".config"));
			Directory.Delete(dir, true);
		}

		[Fact]
		public void SavedViewWithoutColumnsIsLeftAloneOnUpgrade()
		{
			var view = new Dictionary<string, object> { { "project", "Scope:1005" } };
			// A saved view holding only a project entry and no columns makes ConvertSavedView
			// return null.
			Assert.Null(new ElviRa.Setup.Install.Special.SavedViewCustomColumnNameConverter(null).ConvertSavedView(view));
		}
	}
}
