/*
 * Configures log4net from the application configuration and returns the logger named
 * ElviRa.Morpheus; the overload taking a Ninject activation context ignores it so it fits a
 * binding factory signature.
 */
using log4net;
using log4net.Config;
using Ninject.Activation;

namespace ElviRa.Morpheus
{
    public static class LogFactory
    {
        public static ILog ConfigureAndBuildLogger(IContext activationContext)
        {
            return ConfigureAndBuildLogger();
        }

        public static ILog ConfigureAndBuildLogger()
        {
            XmlConfigurator.Configure();
            return LogManager.GetLogger("ElviRa.Morpheus");
        }
    }
}
