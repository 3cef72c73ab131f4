// Plain stand-in for the Winnovative HTML-to-PDF renderer (a native Windows product), which no
// registry serves: written from its one caller (Util/PDFConverter.cs). The page (a URL, or HTML with
// its base URL) is printed to PDF by headless Chromium, found as "chromium" on the PATH or at the
// path in the environment variable CHROMIUM_PATH. The options are kept for the caller; Chromium
// prints Letter pages with the page's own title. The licence key is not checked by this stand-in
// and no watermark logic is added.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Winnovative
{
	public enum TriggeringMode { Auto, Manual, ConversionDelay }

	public enum PdfPageSize { Letter, A4, Legal }

	public enum PdfCompressionLevel { NoCompression, Normal, Best }

	public class PdfDocumentOptions
	{
		public PdfPageSize PdfPageSize { get; set; } = PdfPageSize.A4;
		public bool ShowHeader { get; set; }
		public bool ShowFooter { get; set; }
		public PdfCompressionLevel PdfCompressionLevel { get; set; } = PdfCompressionLevel.Normal;
		public bool JpegCompressionEnabled { get; set; } = true;
		public bool SinglePage { get; set; }
		public bool EmbedFonts { get; set; }
		public bool LiveUrlsEnabled { get; set; } = true;
	}

	public class PdfFooterOptions
	{
		public float FooterHeight { get; set; }
	}

	public class PdfDocumentInfo
	{
		public string AuthorName { get; set; }
		public DateTime CreatedDate { get; set; }
		public string Title { get; set; }
	}

	public class HtmlToPdfConverter
	{
		public string LicenseKey { get; set; }
		public bool JavaScriptEnabled { get; set; } = true;
		public TriggeringMode TriggeringMode { get; set; }
		public PdfDocumentOptions PdfDocumentOptions { get; } = new PdfDocumentOptions();
		public PdfFooterOptions PdfFooterOptions { get; } = new PdfFooterOptions();
		public PdfDocumentInfo PdfDocumentInfo { get; } = new PdfDocumentInfo();
		public int ConversionTimeoutSeconds { get; set; } = 120;

		public byte[] ConvertUrl(string url) => Print(url);

		public byte[] ConvertHtml(string html, string baseUrl)
		{
			var page = Path.Combine(Path.GetTempPath(), "htmltopdf-" + Guid.NewGuid().ToString("N") + ".html");
			try
			{
				var baseTag = string.IsNullOrEmpty(baseUrl) ? string.Empty : "<base href=\"" + baseUrl.Replace("\"", "&quot;") + "\">";
				File.WriteAllText(page, baseTag + html, Encoding.UTF8);
				return Print(new Uri(page).AbsoluteUri);
			}
			finally
			{
				File.Delete(page);
			}
		}

		private byte[] Print(string url)
		{
			var output = Path.Combine(Path.GetTempPath(), "htmltopdf-" + Guid.NewGuid().ToString("N") + ".pdf");
			var arguments = new StringBuilder("--headless --disable-gpu --no-sandbox --no-pdf-header-footer");
			if (!JavaScriptEnabled)
				arguments.Append(" --blink-settings=scriptEnabled=false");
			arguments.Append(" --print-to-pdf=\"").Append(output).Append("\" \"").Append(url.Replace("\"", "%22")).Append('"');
			var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("CHROMIUM_PATH") ?? "chromium", arguments.ToString())
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			try
			{
				using (var process = Process.Start(start))
				{
					process.StandardOutput.ReadToEndAsync();
					var errors = process.StandardError.ReadToEndAsync();
					if (!process.WaitForExit(ConversionTimeoutSeconds * 1000))
					{
						process.Kill();
						throw new InvalidOperationException("The PDF conversion of " + url + " timed out.");
					}
					if (!File.Exists(output))
						throw new InvalidOperationException("The PDF conversion of " + url + " failed: " + errors.Result);
				}
				return File.ReadAllBytes(output);
			}
			catch (System.ComponentModel.Win32Exception e)
			{
				throw new InvalidOperationException("No PDF renderer: install Debian's chromium or set CHROMIUM_PATH.", e);
			}
			finally
			{
				if (File.Exists(output))
					File.Delete(output);
			}
		}
	}
}
