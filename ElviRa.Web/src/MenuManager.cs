namespace ElviRa.Web
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using ElviRa.Profile;

    public class MenuManager
    {
        /// <summary>
        /// A string stack built from a path split on a separator; the top of the stack is the last
        /// segment of the path.
        /// </summary>
        private class MenuPathStack : Stack<string>
        {
            #region members

            private char _separator;

            #endregion

            #region constructors

            public MenuPathStack(char separator)
            {
                _separator = separator;
            }

            /// <summary>
            /// A null or empty source leaves the stack empty. Otherwise segments are pushed in path
            /// order, so "A/B/C" puts C on top.
            /// </summary>
            public MenuPathStack(string source, char separator) : this(separator)
            {
                if (string.IsNullOrEmpty(source))
                {
                    return;
                }

                string[] strings = source.Split(separator);

                foreach (string s in strings)
                {
                    Push(s);
                }
            }

            #endregion

            #region methods

            public string ToReverseString()
            {
                return this.ToReverseString(_separator.ToString());
            }

            /// <summary>
            /// Stack.ToArray lists items from the top down, so walking the array backwards rebuilds
            /// the segments in path order: a stack of A, B (B on top) gives "A/B". The separator
            /// goes between segments only, never at the end.
            /// </summary>
            public string ToReverseString(string seperator)
            {
                StringBuilder sbReturn = new StringBuilder();
                string[] array = this.ToArray();
                for (int i = array.Length; i > 0; i--)
                {
                    string value = array[i - 1];
                    sbReturn.Append(value);
                    if (i > 1)
                    {
                        sbReturn.Append(_separator);
                    }
                }
                return sbReturn.ToString();
            }

            #endregion
        }

        #region methods

        /// <summary>
        /// For "A/B/C": pop C, look up menuConfig["A/B"] and set its target's Selected to C; pop B,
        /// look up "A" and set Selected to B; pop A, the prefix is empty and the loop ends.
        /// </summary>
        public static void Decompile(IProfile menuConfig, IProfile rootConfig, string path)
        {
            if(String.IsNullOrEmpty(path))
            {
                return;
            }

            string key = path;
            MenuPathStack paths = new MenuPathStack(key, '/');
            while (paths.Count > 0)
            {
                string pathPart = paths.Pop();
                key = paths.ToReverseString();

                if (string.IsNullOrEmpty(key))
                {
                    break;
                }

                string value = menuConfig[key].Value;
                // A prefix with no mapped root node is skipped, and the shorter prefixes are still
                // processed.
                if (value == null)
                {
                    continue;
                }
                rootConfig[value]["Selected"].Value = pathPart;

            }
        }

        #endregion
    }
}
