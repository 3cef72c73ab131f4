/*
 * Lets an entity be quick-closed using settings of the type parameter.
 */
namespace ElviRa.Agile
{
    public interface ISupportsQuickClose<Configuration>
    {
        void QuickClose(Configuration configuration);
    }

}
