namespace ElviRa.Web.Controls
{
    using System;
    using System.Collections;
    using ElviRa.Web.ControlManager;

    internal sealed class NullControlManager : IControlManager
    {
        /// <summary>
        /// Shared single instance; the class holds no state, so one object serves every caller.
        /// </summary>
        public static readonly NullControlManager Default = new NullControlManager();

        /// <summary>
        /// Private so that Default is the only instance that can exist.
        /// </summary>
        private NullControlManager() { }

        #region IControlManager Members

        /// <summary>
        /// Like every member below except SupportsControl, this throws; callers must not reach it
        /// for an attribute this manager was asked about.
        /// </summary>
        public V1ControlRenderer GetRenderableControl(IAttribute attribute, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList)
        {
            throw new NotImplementedException();
        }

        public V1ControlRenderer GetRenderableControl(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList)
        {
            throw new NotImplementedException();
        }

        public string GetExport(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList)
        {
            throw new NotImplementedException();
        }

        public object GetExportData(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList)
        {
            throw new NotImplementedException();
        }

        public string GetRawText(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList)
        {
            throw new NotImplementedException();
        }

        public string GetNullDisplayText(IAttributeDefinition attribdef)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Always false, which tells callers to look elsewhere before calling any of the throwing
        /// members.
        /// </summary>
        public bool SupportsControl(IAttributeDefinition attribdef)
        {
            return false;
        }

        public bool SupportsControl(IAttribute attribute)
        {
            return false;
        }

        public string UniqueID()
        {
            throw new NotImplementedException();
        }

        public AttributeSelection GetNeededAttributes(IAttributeDefinition attribdef)
        {
            throw new NotImplementedException();
        }

        public Type GetControlBuilderType(IAttributeDefinition definition)
        {
            throw new NotImplementedException();
        }

        public IControlBuilder GetControlBuilder(IAttributeDefinition definition)
        {
            throw new NotImplementedException();
        }

        public ControlInfo CreateControlInfo(Asset asset, IAttributeDefinition attribdef, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
