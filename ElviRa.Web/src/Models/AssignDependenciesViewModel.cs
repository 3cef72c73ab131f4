/*
 * Works out which dependency-assignment target applies to a set of selected assets. It keeps the
 * valid asset types that at least one selected asset matches, and the selection is assignable only
 * when exactly one such type remains. Subclasses supply the two gadget paths and can read
 * EpicBased.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models
{
    public abstract class AssignDependenciesViewModel
    {
        private readonly IEnumerable<Oid> _assets;
        private readonly IEnumerable<IAssetType> _validAssetTypes;

        protected AssignDependenciesViewModel(IEnumerable<Oid> assets, IEnumerable<IAssetType> validAssetTypes) {
            _assets = assets;
            _validAssetTypes = validAssetTypes;
        }

        public abstract string TargetsGadgetPath { get;}
        public abstract string DependenciesGadgetPath { get; }

        private IList<IAssetType> DistinctTypes
        {
            get
            {
                // Recomputed on every access, in the order of _validAssetTypes. A valid type is
                // kept when any asset's type Is that type.
                return (from validType in _validAssetTypes where _assets.Any(asset => asset.AssetType.Is(validType)) select validType).ToList();
            }
        }
        private IAssetType TargetType
        {
            // First throws InvalidOperationException when no asset matches any valid type, so
            // EpicBased is only usable once the selection has at least one matching type.
            get { return DistinctTypes.First(); }
        }
        protected Boolean EpicBased
        {
            get { return TargetType.Token == "Epic"; }
        }
        public bool AssignableSelection
        {
            get { return DistinctTypes.Count == 1; }
        }
    }
}
