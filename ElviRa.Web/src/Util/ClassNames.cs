/*
 * Joins the non-empty class names with single spaces and drops null or empty arguments, so
 * Build("a", null, "", "b") gives "a b".
 */
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
    public static class ClassNames
    {
        public static string Build(params string[] arguments)
        {
            return arguments.ToList().Where(className => !string.IsNullOrEmpty(className)).Join(" ");
        }
    }
}
