/*
 * Fixed numeric values per relation group; Tests and Defects both equal 290, so they compare equal
 * and converting 290 to a name can give either.
 */
namespace ElviRa.Web.Models.Visualization.Relationships {
    public enum DefaultDegree {
        Goals = 155,
        Ideas = 25,
        Themes = 75,
        TestSets = 225,
        Blockers = 210,
        Tests = 290,
        Tasks = 250,
        Defects = 290,
        Stories = 315,
        AffectedByDefects = 330,
        Theme = 45,
        Epic = 120,
        Requests = 40
    }
}
