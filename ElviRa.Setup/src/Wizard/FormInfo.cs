/*
 * Holds a title string that wizards hand to the forms they build.
 */
namespace ElviRa.Setup.Wizard
{
    public class FormInfo
    {
        public string FormTitle;
    }
}
