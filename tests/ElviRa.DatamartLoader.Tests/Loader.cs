/*
 * Reaches the loader program's non-public Main, Run and ExtractionSql members by reflection, and
 * captures what Main writes to the console. Kernel builds the program's Ninject kernel from parsed
 * arguments, then rebinds Moment to audit id 1000 and the custom configuration to empty
 * collections. Call unwraps TargetInvocationException, so tests see the program's own exception
 * types and stack traces.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using ElviRa.Morpheus;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Sql;
using Ninject;
using Xunit;

// Tests share the console and the connection pool.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviRa.DatamartLoader.Tests
{
	/// <summary>
	/// The loader as the program joins it. Its kernel gets fixed values for the two parts that read
	/// the product database while the object graph is built: the moment and the custom fields.
	/// </summary>
	internal static class Loader
	{
		public static StandardKernel Kernel(string args)
		{
			var kernel = ContainerConfiguration.BuildStandardKernel(new CommandLineOptions().Parse(Split(args)));
			kernel.Rebind<Moment>().ToConstant(Moment(1000));
			kernel.Rebind<ICustomConfiguration>().ToConstant(new NoCustomFields());
			return kernel;
		}

		public static Moment Moment(int auditId)
		{
			// The Moment is created without running any constructor. Only Id is then set by
			// reflection; every other field keeps its default.
			var moment = (Moment)FormatterServices.GetUninitializedObject(typeof(Moment));
			typeof(Moment).GetProperty("Id").SetValue(moment, auditId);
			return moment;
		}

		public static string[] Split(string args)
		{
			// Splits on single spaces and drops empties, so "" yields an empty array and double
			// spaces add no argument.
			return args.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		}

		public static int Main(string args, out string output)
		{
			var console = Console.Out;
			var writer = new StringWriter();
			// Output is redirected only for this call and restored in finally even when Main
			// throws, then the captured text is handed back.
			Console.SetOut(writer);
			try {
				return (int)Call(typeof(Bootstrapper).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static), null, new object[] { Split(args) });
			}
			finally {
				Console.SetOut(console);
				output = writer.ToString();
			}
		}

		public static int Run(Bootstrapper bootstrapper)
		{
			return (int)Call(typeof(Bootstrapper).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance), bootstrapper);
		}

		public static ParameterizedSql ExtractionSql(TableLoader loader)
		{
			var property = typeof(ExtractTransformLoader).GetProperty("ExtractionSql", BindingFlags.NonPublic | BindingFlags.Instance);
			return (ParameterizedSql)Call(property.GetGetMethod(true), loader);
		}

		private static object Call(MethodInfo method, object target, params object[] args)
		{
			try {
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e) {
				// Rethrows the inner exception with its original stack. The throw after it is
				// never reached, but it lets the method end without a return value.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Every custom field collection is set to a newly constructed instance rather than left
		/// null.
		/// </summary>
		private class NoCustomFields : CustomFields, ICustomConfiguration
		{
			public NoCustomFields()
			{
				CustomListDimensions = new CustomListDimensions();
				CustomListSlices = new CustomListSlices();
				CustomMultiSelectListSlices = new CustomListSlices();
				CustomBooleanSlices = new CustomBooleanSlices();
				CustomNumericMeasures = new CustomNumericMeasures();
				CustomDateSlices = new CustomDateSlices();
				CustomTextValues = new CustomTextValues();
				CustomTagValues = new CustomTagValues();
			}
		}
	}
}
