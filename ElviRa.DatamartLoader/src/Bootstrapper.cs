/*
 * Runs one loader execution as a console program: Main parses the command line, builds a Ninject
 * kernel from the options and resolves Bootstrapper with every collaborator injected, then returns
 * Run's result as the process exit code. Run either only cleans the run log, or reports a start,
 * runs the compatibility and busy checks, and then either purges data or populates the datamart
 * followed by the analytics metadata. Any exception ends the run with -1 after being logged and
 * reported, and the total time is logged on every exit from the try block.
 */
using System;
using System.Diagnostics;
using log4net;
using Ninject;
using Ookii.CommandLine;
using ElviRa.Morpheus.Analytics;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus
{
    public class Bootstrapper
    {
        readonly EnterpriseCompatibility _enterpriseCompatibility;
        readonly Datamart _datamart;
        readonly IAnalyticsMetadata _analyticsMetadata;
        readonly ILog _logger;
        readonly ILoadReporter _reporter;
        readonly Options _options;
        readonly PurgeSetting _purgeSetting;

        private static int Main(string[] args)
        {
            var options = new CommandLineOptions().Parse(args);
            // A null parse result exits with 0 without building the kernel.
            if (options == null)
                return 0;
            // The kernel is disposed once Run has returned.
            using (var container = ContainerConfiguration.BuildStandardKernel(options))
            {
                var bootstrapper = container.Get<Bootstrapper>();
                return bootstrapper.Run();
            }
        }

        public Bootstrapper(EnterpriseCompatibility enterpriseCompatibility, Datamart datamart, IAnalyticsMetadata analyticsMetadata, ILog logger, ILoadReporter reporter, Options options, PurgeSetting purgeSetting)
        {
            _enterpriseCompatibility = enterpriseCompatibility;
            _datamart = datamart;
            _analyticsMetadata = analyticsMetadata;
            _logger = logger;
            _reporter = reporter;
            _options = options;
            _purgeSetting = purgeSetting;
        }

        private int Run()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            try
            {
                // Returns before Begin, so no start or completion is reported for a log cleanup,
                // though the finally block still logs the time.
                if (_options.CleanLog)
                {
                    _datamart.CleanLog();
                    return 0;
                }

                _reporter.Begin();
                
                // If a check throws, control goes straight to the catch block and nothing is
                // purged or populated.
                _enterpriseCompatibility.Check();
                _analyticsMetadata.CompatibilityCheck();

				_datamart.BusyCheck();

                // Both Force and DryRun enter this path; which of them applies is not read here.
                if (_options.Purge.HasValue)
                {
                    if (!_purgeSetting.RetentionDays.HasValue)
                    {
                        // Goes through the catch below like any other failure, giving exit code -1
                        // and a Failed report.
                        throw new InvalidOperationException("Purge request failed: data retention is not configured or disabled. Set DataRetentionDays to a positive integer to enable purge.");
                    }

                    _datamart.PurgeData();
                    _reporter.Complete();
                    return 0;
                }

                _datamart.Populate();
                _analyticsMetadata.Populate();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                _reporter.Failed(e);
                return -1;
            }
            finally
            {
                _logger.InfoFormat("Total time: {0}", stopWatch.Elapsed);
            }
            // Reached only when the try block finished without returning, i.e. after both populate
            // steps.
            _reporter.Complete();
            return 0;
        }
    }
}
