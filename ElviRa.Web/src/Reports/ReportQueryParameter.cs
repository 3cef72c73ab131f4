/*
 * Describes one report parameter by its name, whether it is required, and an optional default
 * string that ReportQueryParameters uses when a request omits it.
 */
namespace ElviRa.Web.Reports
{
    public class ReportQueryParameter
    {
        public string Name { get; }
        public bool Required { get; }
        public string Default { get; }

        public ReportQueryParameter(string name, bool required = false)
        {
            Name = name;
            Required = required;
        }

        public ReportQueryParameter(string name, string def)
        {
            Name = name;
            Default = def;
        }
    }
}
