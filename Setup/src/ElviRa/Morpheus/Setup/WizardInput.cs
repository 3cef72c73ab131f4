/*
 * Holds values picked in the wizard, which override command-line settings.
 */
namespace ElviRa.Morpheus.Setup
{
    internal class WizardInput
    {
        public SetupAction Action { get; set; }
        public Instance Instance { get; set; }
        public bool? DeleteDatabase { get; set; }
    }
}
