// Stand-in for the IISOle COM type library (the IIS 6 metabase's MIME map entries), which no registry
// serves: a plain entry object of the two properties Setup.exe reads and writes.
namespace IISOle
{
	public interface IISMimeType
	{
		string Extension { get; set; }
		string MimeType { get; set; }
	}

	public class MimeMapClass : IISMimeType
	{
		public string Extension { get; set; }
		public string MimeType { get; set; }
	}
}
