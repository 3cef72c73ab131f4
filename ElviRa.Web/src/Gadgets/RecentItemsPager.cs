/*
 * Pager that exposes separate previous and next buttons, with their own localization keys, for
 * callers to place themselves.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets { 
  public class RecentItemsPager : BaseRowPager {
    /// <summary>
    /// Kept because the buttons are built on demand after construction.
    /// </summary>
    private readonly IScriptSite _script;

    public RecentItemsPager(int total, int start, int size, IScriptSite script) 
      : base(total, start, size, script, "pager buttoncontainer") {
      _script = script;
    }

    public IRenderable Previous() {
      var prevpage = CurrentPage - 1;
      return CreatePagerButton("prev", (CurrentPage > 0), prevpage, _script, PagingString("RecentPager'Page'Prev",prevpage));
    }

    public IRenderable Next() {
      var nextpage = CurrentPage + 1;
      return CreatePagerButton("next", (CurrentPage < LastPage), nextpage, _script, PagingString("RecentPager'Page'Next",nextpage));
    }
  }
}
