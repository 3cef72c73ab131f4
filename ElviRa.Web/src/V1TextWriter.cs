using System.IO;
using System.Text;

namespace ElviRa.Web
{
	/// <summary>
	/// The writer a page renders through (BasePage.CreateHtmlTextWriter): it passes everything on
	/// to the response writer it wraps.
	/// </summary>
	class V1TextWriter : TextWriter
	{
		private readonly TextWriter _inner;

		public V1TextWriter(TextWriter inner) : base(inner.FormatProvider)
		{
			_inner = inner;
		}

		public override Encoding Encoding { get { return _inner.Encoding; } }

		public override void Write(char value) { _inner.Write(value); }

		public override void Write(string value) { _inner.Write(value); }

		public override void Write(char[] buffer, int index, int count) { _inner.Write(buffer, index, count); }

		public override void Flush() { _inner.Flush(); }
	}
}
