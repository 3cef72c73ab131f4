/*
 * Holds the single Projects relation panel of a program's detail page.
 */
namespace ElviRa.Web.Models.Details
{
    public class ProgramRelationsViewModel
    {
        public RelationViewModel Projects { get; set; }
    }
}
