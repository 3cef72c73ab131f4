using System.Collections.Generic;
using System.Linq;
using ElviRa.Security;
using ElviRa.ServiceLocator;

namespace ElviRa.Visibility
{
  /// <summary>
  /// The contract for checking the visibility of asset attributes.
  /// </summary>
  public interface IVizConfigChecker
  {
    /// <summary>
    /// Retrieve the visibility of an asset attribute.
    /// </summary>
    /// <param name="scopeID">The asset DBID.</param>
    /// <param name="attributeDefinitionToken">The attribute definition token.</param>
    /// <returns>Visible (true), not visible (false), or not set (null) </returns>
    bool? IsVisible(int? scopeID, string attributeDefinitionToken);
  }

  /// <summary>
  /// The contract for updating the visibility of asset attributes.
  /// </summary>
  public interface IVizConfigUpdater
  {
    /// <summary>
    /// Set the visibility for a single attribute definition.
    /// </summary>
    /// <param name="scopeID">The scope to be affected.</param>
    /// <param name="attributeDefinitionToken">The attribute definition token.</param>
    /// <param name="setVisible">true to set to visible, false to set to not visible.</param>
    void SetVisiblity(int? scopeID, string attributeDefinitionToken, bool setVisible);

    /// <summary>
    /// Set the attribute visibility for a group of scopes.
    /// </summary>
    /// <param name="changes">The collection of changes to be performed:
    /// (scopeId, (attributeDefinition, visible))</param>
    void SetVisiblity(Dictionary<int, Dictionary<string, bool>> changes);

    /// <summary>
    /// Reset the visibility of a attribute for all scopes.
    /// </summary>
    /// <param name="attributeDefinitionToken">The attribute definition token.</param>
    void ResetVisiblity(string attributeDefinitionToken, bool setVisible);

    /// <summary>
    /// Clear (remove) all visibility settings and records for a given scope.
    /// </summary>
    /// <param name="scopeID">The scope to clear visibility settings for.</param>
    void ClearVisibilities(int scopeID);

    /// <summary>
    /// Copy visibility settings from one scheme to another.
    /// </summary>
    /// <param name="fromScheme">The scheme to copy from.</param>
    /// <param name="toScheme">The scheme to copy to.</param>
    /// <param name="toScope">Optional specific scope to copy to.</param>
    void CopySchemeVisibilities(Oid fromScheme, Oid toScheme, Oid toScope);
  }
}
