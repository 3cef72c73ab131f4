/*
 * Settable cycle range held as start and end strings with an integer threshold; IsSpecified is
 * read-only.
 */
namespace ElviRa.Web.Gadgets.StoryBoard
{
    public interface ICycleRange
    {
        string Start { get;  set; }
        string End {  get;  set; }
        int Threshold {  get;  set; }
        bool IsSpecified { get;  }
    }
}
