/*
 * Carries one page of rows together with the total count and the page's start and size.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Retrieval
{
    public class PagedResult<T>
    {
        public int Total { get; set; }
        public IEnumerable<T> Rows { get; set; }
        public int Start { get; set; }
        public int Size { get; set; }

        public PagedResult<TResult> Transform<TResult>(Func<T, TResult> transform)
        {
            // Select is lazy, so transform runs each time the new Rows is enumerated, not here.
            // Total, Start and Size are copied unchanged, and a null Rows throws
            // ArgumentNullException.
            return new PagedResult<TResult>{Total = Total, Rows = Rows.Select(transform), Start = Start, Size = Size};
        }
    }
}
