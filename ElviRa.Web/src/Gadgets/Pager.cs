/*
 * Builds the full pager strip: first and previous buttons, a localized viewing summary, then next
 * and last buttons.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets {
    public class Pager : BaseRowPager
	{
        public Pager(int total, int start, int size, IScriptSite script)
            : base(total,start,size,script,"pager buttoncontainer")
		{
			AddJumpsContents(script, this);
		}

	    private void AddJumpsContents(IScriptSite script, ICompositeRenderable container)
	    {
            // First and previous are enabled only after page 0, and next and last only before
            // LastPage. On page 0 the previous button targets page -1 but is disabled.
            container.AddControl(CreatePagerButton("first", (CurrentPage > 0), 0, script, PagingString("Pager'Page'First", 0)));

            var prevpage = CurrentPage - 1;
            container.AddControl(CreatePagerButton("prev", (CurrentPage > 0), prevpage, script, PagingString("Pager'Page'Prev",prevpage)));

            // The Pager'Viewing format gets First, Last, Total and Page as arguments 0 to 3.
            var viewingtext = string.Format(Global.Loc.Resolve("Pager'Viewing"),First, Last, Total, Page);
            container.AddControl(new V1Span {viewingtext});
            
            var nextpage = CurrentPage + 1;
            container.AddControl(CreatePagerButton("next", (CurrentPage < LastPage), nextpage, script, PagingString("Pager'Page'Next", nextpage)));

            int last = LastPage;
            container.AddControl(CreatePagerButton("last", (CurrentPage < LastPage), last, script, PagingString("Pager'Page'Last", last)));
	    }
	}
}
