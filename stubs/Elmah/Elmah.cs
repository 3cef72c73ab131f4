// Stand-in for ELMAH, which no registry serves: written from its callers in the web application
// (Global.asax: ErrorSignal.FromCurrentContext().Raise(e), ErrorLog.GetDefault(null).Log(new Error(e)))
// and the module that web.config declares. An Error is a snapshot of an exception and its request;
// the default ErrorLog writes each one as an XML file in the folder named by the logPath attribute of
// the <elmah><errorLog/> section (default ~/App_Data/Elmah). ErrorLogModule logs unhandled errors and
// every error raised through the application's ErrorSignal.
using System;
using System.Collections;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Hosting;
using System.Xml;

namespace Elmah
{
	public class Error
	{
		public Error(Exception e) : this(e, null) { }

		/// <summary>
		/// Only the base exception's type, message and source are recorded, along with the full
		/// exception text, time, host, HTTP status, user and URL. Unlike ELMAH's Error, this stub
		/// copies no server variables, query string, form or cookies from the request.
		/// </summary>
		public Error(Exception e, HttpContext context)
		{
			Exception = e ?? throw new ArgumentNullException(nameof(e));
			var baseException = e.GetBaseException();
			Type = baseException.GetType().FullName;
			Message = baseException.Message;
			Source = baseException.Source;
			Detail = e.ToString();
			Time = DateTime.Now;
			HostName = Environment.MachineName;
			if (e is HttpException httpException)
				StatusCode = httpException.GetHttpCode();
			if (context != null)
			{
				User = context.User?.Identity?.Name ?? string.Empty;
				Url = context.Request.RawUrl;
			}
		}

		public Exception Exception { get; }
		public string Type { get; set; }
		public string Message { get; set; }
		public string Source { get; set; }
		public string Detail { get; set; }
		public DateTime Time { get; set; }
		public string HostName { get; set; }
		public string User { get; set; }
		public string Url { get; set; }
		public int StatusCode { get; set; }
	}

	public abstract class ErrorLog
	{
		private static ErrorLog _default;

		public abstract string Log(Error error);

		/// <summary>
		/// The context argument is unused, and one log is cached for the whole process. ELMAH picks
		/// the log class from the errorLog section's type attribute and uses an in-memory log when
		/// the section is missing. This stub always writes XML files, whatever the section says.
		/// </summary>
		public static ErrorLog GetDefault(HttpContext context)
		{
			if (_default == null)
			{
				var config = ConfigurationManager.GetSection("elmah/errorLog") as IDictionary;
				_default = new XmlFileErrorLog(config?["logPath"] as string ?? "~/App_Data/Elmah");
			}
			return _default;
		}
	}

	public class XmlFileErrorLog : ErrorLog
	{
		public XmlFileErrorLog(string logPath)
		{
			LogPath = logPath.StartsWith("~/", StringComparison.Ordinal)
				? Path.Combine(HostingEnvironment.ApplicationPhysicalPath ?? AppDomain.CurrentDomain.BaseDirectory, logPath.Substring(2))
				: logPath;
		}

		public string LogPath { get; }

		public override string Log(Error error)
		{
			var id = Guid.NewGuid().ToString();
			Directory.CreateDirectory(LogPath);
			var file = Path.Combine(LogPath, string.Format(CultureInfo.InvariantCulture, "error-{0:yyyy'-'MM'-'dd'T'HHmmss'Z'}-{1}.xml", error.Time.ToUniversalTime(), id));
			using (var writer = XmlWriter.Create(file, new XmlWriterSettings { Indent = true }))
			{
				writer.WriteStartElement("error");
				writer.WriteAttributeString("errorId", id);
				writer.WriteAttributeString("host", error.HostName ?? string.Empty);
				writer.WriteAttributeString("type", error.Type ?? string.Empty);
				writer.WriteAttributeString("message", error.Message ?? string.Empty);
				writer.WriteAttributeString("source", error.Source ?? string.Empty);
				writer.WriteAttributeString("detail", error.Detail ?? string.Empty);
				writer.WriteAttributeString("user", error.User ?? string.Empty);
				writer.WriteAttributeString("url", error.Url ?? string.Empty);
				writer.WriteAttributeString("time", XmlConvert.ToString(error.Time.ToUniversalTime(), XmlDateTimeSerializationMode.Utc));
				writer.WriteAttributeString("statusCode", error.StatusCode.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
			return id;
		}
	}

	/// <summary>Reads the attributes of the &lt;elmah&gt;&lt;errorLog/&gt; section.</summary>
	public class ErrorLogSectionHandler : IConfigurationSectionHandler
	{
		public object Create(object parent, object configContext, XmlNode section)
		{
			var values = new Hashtable(StringComparer.OrdinalIgnoreCase);
			foreach (XmlAttribute attribute in section.Attributes)
				values[attribute.Name] = attribute.Value;
			return values;
		}
	}

	public class ErrorSignalEventArgs : EventArgs
	{
		public ErrorSignalEventArgs(Exception e, HttpContext context)
		{
			Exception = e;
			Context = context;
		}

		public Exception Exception { get; }
		public HttpContext Context { get; }
	}

	public delegate void ErrorSignalEventHandler(object sender, ErrorSignalEventArgs args);

	public sealed class ErrorSignal
	{
		private static readonly ConditionalWeakTable<HttpApplication, ErrorSignal> Signals = new ConditionalWeakTable<HttpApplication, ErrorSignal>();

		public event ErrorSignalEventHandler Raised;

		public static ErrorSignal FromCurrentContext() => FromContext(HttpContext.Current);

		public static ErrorSignal FromContext(HttpContext context)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));
			return Get(context.ApplicationInstance);
		}

		public static ErrorSignal Get(HttpApplication application)
		{
			if (application == null)
				throw new ArgumentNullException(nameof(application));
			return Signals.GetValue(application, _ => new ErrorSignal());
		}

		public void Raise(Exception e) => Raise(e, HttpContext.Current);

		public void Raise(Exception e, HttpContext context)
		{
			if (e == null)
				throw new ArgumentNullException(nameof(e));
			Raised?.Invoke(this, new ErrorSignalEventArgs(e, context));
		}
	}

	/// <summary>Logs the application's unhandled errors and the errors raised through its signal.</summary>
	public class ErrorLogModule : IHttpModule
	{
		public void Init(HttpApplication application)
		{
			application.Error += (sender, args) =>
			{
				var context = ((HttpApplication)sender).Context;
				var exception = context.Server.GetLastError();
				if (exception != null)
					LogException(exception, context);
			};
			ErrorSignal.Get(application).Raised += (sender, args) => LogException(args.Exception, args.Context);
		}

		/// <summary>
		/// ELMAH's module raises its Filtering event, which can dismiss the error, and a Logged
		/// event. It also catches a failure while logging and only traces it. This stub does none
		/// of these, so an exception thrown by Log or by the Error constructor reaches the caller.
		/// </summary>
		protected virtual void LogException(Exception e, HttpContext context)
		{
			ErrorLog.GetDefault(context).Log(new Error(e, context));
		}

		public void Dispose() { }
	}
}
