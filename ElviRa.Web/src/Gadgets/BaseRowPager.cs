/*
 * Derives row-paging figures from a total row count, a zero-based start row and a page size, and
 * formats a localized range caption for a given page.
 */
using System;

namespace ElviRa.Web.Gadgets
{
    public abstract class BaseRowPager : BasePager
    {
        private int _total;
        private int _start;
        private int _size;
        /// <summary>
        /// Ceiling division: total 45 and size 20 give (45 + 19) / 20 = 3 pages. A size of zero
        /// throws DivideByZeroException.
        /// </summary>
        protected int Pages => (_total + _size - 1) / _size;
        protected int LastPage => Pages - 1;
        protected int CurrentPage => _start / _size;
        /// <summary>
        /// First is one-based and 0 when there are no rows. With start 40, size 20 and total 45,
        /// First is 41, Last is 45, CurrentPage is 2 and Page is 3.
        /// </summary>
        protected int First => _total <= 0 ? 0 : _start + 1;
        protected int Last => Math.Min(_total, _start + _size);
        protected int Page => CurrentPage + 1;
        protected int Total => _total;
        protected int Size => _size;

        protected BaseRowPager(int total,
                int start,
                int size,
                IScriptSite script,
                string cssClass)
            : base(cssClass)
        {
            _total = total;
            _start = start;
            _size = size;
        }

        protected string PagingString(string titlekey, int page)
        {
            // The page is zero-based. The format receives first row, last row, total, one-based
            // page and page count in that order, so the localized string must use placeholders {0}
            // to {4}.
            int firstRow = (page) * _size + 1;
            int lastRow = Math.Min(firstRow + _size - 1, _total);
            return String.Format(Global.Loc.Resolve(titlekey), firstRow, lastRow, _total, page + 1, Pages);
        }
    }
}
