/*
 * String list built by splitting a comma-separated token. A null token gives an empty list, and
 * ToString joins the items with commas again, returning null when the list is empty.
 */
using System.Collections.Generic;

namespace System.Collections.Specialized {
    public class StringList : List<string> {
        public StringList(string token = null) : base( token?.Split(',') ?? Array.Empty<string>() ) {
        }

        public override string ToString() {
            return Count == 0 ? null : string.Join(",", this);
        }
    }
}
