/*
 * Holds the table and column names for an asset lineage table. The asset ID column, parent key
 * column and table name come from the constructor. The ancestor, descendant and distance column
 * names are fixed.
 */
namespace ElviRa.Meta {
    internal class LineageHandler {

        public LineageHandler(string assetIdCol, string assetParentKeyCol, string lineageTable) {
            _assetIdCol = assetIdCol;
            _assetParentKeyCol = assetParentKeyCol;
            _lineageTable = lineageTable;

            // These three names are the same for every instance and cannot be changed after
            // construction.
            _ancestorCol = "AncestorID";
            _descendantCol = "DescendantID";
            _distanceCol = "Distance";
        }

        public string IDColumn { get { return _assetIdCol; } }
        public string KeyColumn { get { return _assetParentKeyCol; } }
        public string Table { get { return _lineageTable; } }
        public string AncestorColumn { get { return _ancestorCol; } }
        public string DescendantColumn { get { return _descendantCol; } }
        public string DistanceColumn { get { return _distanceCol; } }


        private string _assetIdCol;
        private string _assetParentKeyCol;
        private string _lineageTable;

        private string _ancestorCol;
        private string _descendantCol;
        private string _distanceCol;
    }
}
