/*
 * Holds the outcome of a spreadsheet import: a list of errors and the saved assets grouped by
 * asset type token. The second constructor records the raw count of saved assets and buckets them
 * by type. TotalSaved() returns that raw count, while TotalSaved(type) returns the number of
 * distinct assets stored for one type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Web.Import;

namespace ElviRa.Web.Util.Import
{
    public class XLSImportStatus
    {
        /// <summary>
        /// Set only by the constructor that takes saved assets; the default constructor leaves it
        /// at 0.
        /// </summary>
        private int _totalImported;

        public readonly IList<XLSImportError> Errors;

        private readonly Dictionary<string, AssetList> _results = new Dictionary<string, AssetList>();

        public XLSImportStatus()
        {
            Errors = new List<XLSImportError>();
        }

        public XLSImportStatus(AssetList savedAssets, IList<XLSImportError> errors)
        {
            LoadSavedAssets(savedAssets);
            Errors = errors;
        }

        public virtual int TotalSaved()
        {
            return _totalImported;
        }

        public virtual int TotalSaved(IAssetType type)
        {
            return GetAssetsOfType(type).Count;
        }

        public void AddError(string errorMessage)
        {
            // The error carries an empty string as its first argument and wraps the message in a
            // plain Exception.
            Errors.Add(new XLSImportError(String.Empty, new Exception(errorMessage)));
        }

        private void LoadSavedAssets(AssetList savedAssets)
        {
            // This counts every entry, repeats included. A list holding one asset twice gives
            // TotalSaved() of 2 but TotalSaved(type) of 1.
            _totalImported = savedAssets.Count;
            foreach (Asset savedAsset in savedAssets)
            {
                AssetList assetList = GetAssetsOfType(savedAsset.AssetType);
                if (!assetList.Contains(savedAsset))
                    assetList.Add(savedAsset);
                // For a new type, GetAssetsOfType returns an unstored list, so it has to be
                // written back here; for a known type the same list is stored again.
                SetResultsForType(savedAsset.AssetType, assetList);
            }
        }

        private AssetList GetAssetsOfType(IAssetType type)
        {
            AssetList assets;
            if (!_results.TryGetValue(type.Token, out assets))
                assets = new AssetList();
            return assets;
        }

        private void SetResultsForType(IAssetType type, AssetList list)
        {
            _results.Remove(type.Token);
            _results.Add(type.Token, list);
        }
    }
}
