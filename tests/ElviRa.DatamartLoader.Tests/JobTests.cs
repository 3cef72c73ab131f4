/*
 * Tests the datamart loader's jobs up to the point where they touch a database. Each kernel comes
 * from Loader.Kernel, given the command-line arguments as one string. No database is reachable
 * here, so a step that tries to use one throws SqlException. The tests read that exception as
 * proof the step ran and its absence as proof it was skipped. Other tests inspect generated SQL
 * directly or parse it with the T-SQL script parser.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using ElviRa.Morpheus;
using ElviRa.Morpheus.Loaders;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Ninject;
using Xunit;

namespace ElviRa.DatamartLoader.Tests
{
	/// <summary>
	/// The jobs up to the point where they need a database, and the rules they rest on.
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void TheKernelBuildsTheLoaderWithEveryBridgeTheModulesFind()
		{
			using (var kernel = Loader.Kernel("")) {
				Assert.NotNull(kernel.Get<Bootstrapper>());
				// Counts every concrete BridgeLoader subclass in the loader's assembly.
				var bridgeTypes = typeof(BridgeLoader).Assembly.GetTypes().Count(t => typeof(BridgeLoader).IsAssignableFrom(t) && !t.IsAbstract);
				// All but the two prototypes for custom fields, which are built per custom field.
				Assert.Equal(bridgeTypes - 2, kernel.Get<ITableRegistry>().Bridges().Count());
			}
		}

		[Theory]
		[InlineData("-cleanlog", false)]
		[InlineData("", true)]
		public void CleaningTheLogRunsAloneWhileALoadIsReportedFromItsStart(string args, bool begun)
		{
			var reporter = new RecordingReporter();
			using (var kernel = Loader.Kernel(args)) {
				// Replaces the reporter so the test can see whether Begin and Failed were called.
				kernel.Rebind<ILoadReporter>().ToConstant(reporter);
				// -1 is the result of a run that failed.
				Assert.Equal(-1, Loader.Run(kernel.Get<Bootstrapper>()));
			}
			// Begun is true only for a load; "-cleanlog" fails without the load being reported as
			// begun. Either way the failure recorded is the SqlException.
			Assert.Equal(begun, reporter.Begun);
			Assert.IsType<SqlException>(reporter.Failure);
		}

		[Fact]
		public void APartialLoadTakesOnlyTheNamedTables()
		{
			using (var kernel = Loader.Kernel("Dim.Date Dim.Member Bridge.EpicOwner Fact.Epic")) {
				var registry = kernel.Get<ITableRegistry>();
				// Each of the four named tables shows up only in the list of its own kind.
				Assert.Equal(new[] { "Dim.Date" }, registry.NonSpecificationDimensions().Select(t => t.Name));
				Assert.Equal(new[] { "Dim.Member" }, registry.Dimensions().Select(t => t.Name));
				Assert.Equal(new[] { "Bridge.EpicOwner" }, registry.Bridges().Select(t => t.Name));
				Assert.Equal(new[] { "Fact.Epic" }, registry.Facts().Select(t => t.Name));
				// Fact.Epic is a specified fact, so no unspecified facts remain.
				Assert.Empty(registry.NonSpecificationFacts());
			}
		}

		[Theory]
		[InlineData("-mode Full", true, true)]
		[InlineData("", false, true)]
		[InlineData("-mode Full -noindexes", true, false)]
		public void IndexesAndStatisticsAreDroppedForAFullLoadAndCreatedUnlessNoIndexes(string args, bool drops, bool creates)
		{
			using (var kernel = Loader.Kernel(args)) {
				var statistician = kernel.Get<Statistician>();
				// A SqlException means the step reached for the database; no exception means it
				// was skipped. For example "-mode Full -noindexes" drops the indexes but does not
				// create them.
				Assert.Equal(drops, Record.Exception(() => statistician.DropIndexesAndStats()) is SqlException);
				Assert.Equal(creates, Record.Exception(() => statistician.CreateIndexesAndStats()) is SqlException);
			}
		}

		[Fact]
		public void AFullLoadExtractsAFactFromTheFirstDateKeyWithoutAskingTheDatamart()
		{
			using (var kernel = Loader.Kernel("-mode Full Fact.Epic")) {
				var sql = Loader.ExtractionSql(kernel.Get<ITableRegistry>().Facts().Single());
				// The extraction's last parameter is the lower DateKey bound, and here it is
				// 20021001.
				Assert.EndsWith("and DateKey>=" + sql.Parameters.Last().ParameterName, sql.Code);
				Assert.Equal(20021001, sql.Parameters.Last().Value);
				Assert.Empty(ParseErrors(sql.ToString()));
			}
		}

		[Fact]
		public void AnIncrementalLoadStartsAFactFromTheLastDayInTheDatamart()
		{
			using (var kernel = Loader.Kernel("Fact.Epic")) {
				var fact = kernel.Get<ITableRegistry>().Facts().Single();
				// Building the extraction for an incremental load already queries the datamart, so
				// it fails here.
				Assert.Throws<SqlException>(() => Loader.ExtractionSql(fact));
			}
		}

		[Fact]
		public void EachDayIsReadUpToTheMomentWithinTheDayLimit()
		{
			// Arguments: 2f, the moment for 1000, and 30.
			var sql = Commands.LastAuditIDs(2f, Loader.Moment(1000), 30);
			var values = sql.Parameters.ToDictionary(p => p.ParameterName, p => p.Value);
			// Finds the @auto parameter that follows the given text in the SQL and returns that
			// parameter's value.
			Func<string, object> after = text => values[System.Text.RegularExpressions.Regex.Match(sql.Code, System.Text.RegularExpressions.Regex.Escape(text) + @"\s*(@auto\d+)").Groups[1].Value];
			Assert.Equal(30, after("top ("));
			Assert.Equal(1000, after("ID <="));
			Assert.Equal(2f, after("DateAdd(hh,"));
		}

		[Theory]
		[InlineData("-purge DryRun", false)]
		[InlineData("-purge Force", true)]
		[InlineData("-purge Force Fact.Epic", false)]
		public void APurgeStopsOnAFailureOnlyWhenItDeletesAndNeverRunsForATableList(string args, bool stops)
		{
			using (var kernel = Loader.Kernel(args)) {
				// BridgesAndFacts keeps the purge from reading unspecified facts, which would
				// reach the datamart.
				var failure = Record.Exception(() => kernel.Get<DataPurger>().PurgeOldData(new BridgesAndFacts(kernel.Get<ITableRegistry>())));
				Assert.Equal(stops, failure is SqlException);
				// Either the purge stopped on the SqlException or nothing was thrown at all.
				Assert.True(stops || failure == null);
			}
		}

		[Fact]
		public void EveryScriptAndEveryExtractionOfAFullLoadIsValidSql()
		{
			// Reads every static property of Commands; each holds either one ParameterizedSql or a
			// sequence of them.
			var scripts = typeof(Commands).GetProperties().Select(p => p.GetValue(null))
				.SelectMany(value => value as IEnumerable<ElviRa.Morpheus.Sql.ParameterizedSql> ?? new[] { (ElviRa.Morpheus.Sql.ParameterizedSql)value });
			using (var kernel = Loader.Kernel("-mode Full")) {
				var registry = kernel.Get<ITableRegistry>();
				// Full mode, so fact extractions start from a fixed date key rather than querying
				// the datamart.
				var extractions = registry.Dimensions().Cast<TableLoader>().Concat(registry.Facts()).Select(Loader.ExtractionSql);
				foreach (var sql in scripts.Concat(extractions).Select(s => s.ToString()))
					Assert.True(!ParseErrors(sql).Any(), sql);
			}
		}

		[Theory]
		[InlineData("Jane Doe")]
		[InlineData(null)]
		public void TheClosedByNameIsTheNameTheExtractionSelects(string name)
		{
			var type = typeof(Bootstrapper).Assembly.GetType("ElviRa.Morpheus.Specifications.ClosedByNameFieldSpecification");
			// Built by name through reflection, with a Dim.Team passed to its constructor.
			var field = (ElviRa.Morpheus.Specifications.FieldSpecification)Activator.CreateInstance(type, new Dim.Team());
			var selected = new System.Data.DataTable();
			// The input column is named after the part of the select expression before '='.
			selected.Columns.Add(field.SelectExpression.Split('=')[0], typeof(string));
			selected.Rows.Add(name);
			var input = selected.CreateDataReader();
			var output = new ElviRa.Morpheus.Transform.TransformReader(input);
			field.ExtendTransform(input, output);
			input.Read();
			// Output column 1 carries the name, and a null name comes out as DBNull.
			Assert.Equal((object)name ?? DBNull.Value, output.GetValue(1));
		}

		private static IEnumerable<string> ParseErrors(string sql)
		{
			IList<ParseError> errors;
			// The true argument turns quoted identifiers on.
			new TSql160Parser(true).Parse(new StringReader(sql), out errors);
			return errors.Select(e => e.Message);
		}

		// The registry's bridges and specified facts; the other facts read the datamart when built.
		private class BridgesAndFacts : ITableRegistry
		{
			private readonly ITableRegistry _registry;
			public BridgesAndFacts(ITableRegistry registry) { _registry = registry; }
			public IEnumerable<BridgeLoader> Bridges() { return _registry.Bridges(); }
			public IEnumerable<TableLoader> Facts() { return _registry.Facts(); }
			/// <summary>
			/// Empty, so that the purge reads no unspecified facts.
			/// </summary>
			public IEnumerable<TableLoader> NonSpecificationFacts() { return new TableLoader[0]; }
			public IEnumerable<TableLoader> CalculatedNonSpecificationFacts() { return new TableLoader[0]; }
			/// <summary>
			/// The purge is not expected to call these, so each one throws.
			/// </summary>
			public IEnumerable<TableLoader> ConfigTables() { throw new NotSupportedException(); }
			public IEnumerable<TableLoader> NonSpecificationDimensions() { throw new NotSupportedException(); }
			public IEnumerable<UpdateLoader> UpdateCalculatedMeasures() { throw new NotSupportedException(); }
			public IEnumerable<DimensionLoader> Dimensions() { throw new NotSupportedException(); }
			public IEnumerable<TreeLoader> Trees() { throw new NotSupportedException(); }
			public IEnumerable<ElviRa.Morpheus.Specifications.DimensionSpecification> ViewSpecifications() { throw new NotSupportedException(); }
		}

		private class RecordingReporter : ILoadReporter
		{
			/// <summary>
			/// Set by Begin; stays false if the run never reports a start.
			/// </summary>
			public bool Begun;
			public Exception Failure;
			public void Begin() { Begun = true; }
			public void Complete() { }
			public void Failed(Exception exception) { Failure = exception; }
		}
	}
}
