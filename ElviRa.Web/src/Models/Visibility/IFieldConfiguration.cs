/*
 * Configuration of one field. Display, Importantness and Required each pair with a CanEdit flag,
 * and ListValues goes with HasListValues.
 */
namespace ElviRa.Web.Models.Visibility {
    using System.Collections.Generic;

    public interface IFieldConfiguration {
        bool HasListValues { get; }
        string Description { get; }
        bool CanEditDisplay { get; }
        bool CanEditImportantness { get; }
        bool CanEditRequiredness { get; }
        bool Display { get; }
        bool Importantness { get; }
        IEnumerable<ListValueConfiguration> ListValues { get; }
        string Name { get; }
        bool Required { get; }
        string Token { get; }
        string Type { get; }
        bool LocalizeDescription { get; }
    }
}
