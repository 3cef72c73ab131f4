/*
 * A page window: Size items taken after skipping Start items.
 */
using ElviRa.Module.ProjectRoles;

namespace ElviRa.Module.ProjectRoles
{
    public class Paging
    {
        public int Size { get; set; }
        public int Start { get; set; }

        public Paging(int size, int start = 0)
        {
            Size = size;
            Start = start;
        }

        /// <summary>
        /// Parses "size,start", and a missing start becomes 0, so "20" gives Size 20, Start 0.
        /// Parts after the second are ignored, and a non-integer part fails with a null result.
        /// </summary>
        public static bool TryParse(string s, out Paging result)
        {
            result = null;

            if (!s.Contains(","))
                s += ",0";

            var strings = s.Split(',');
            if (strings.Length < 1)
                return false;

            int size = 0;
            if (!int.TryParse(strings[0], out size))
                return false;

            int start = 0;
            if (strings.Length > 1 && !int.TryParse(strings[1], out start))
                return false;


            result = new Paging(size, start);
            return true;
        }
    }
}
