/*
 * Holds the strings shared by the bulk command code: YAML keys recognised in commands such as
 * "update", "execute", "from", "oid", "config" and "args", the alias prefix, default change
 * comments, and the keys written into failure output. They are static readonly fields, so they are
 * read at run time rather than compiled into calling code.
 */
namespace ElviRa.AssetRepository
{
    public static class AssetRepositoryConstants
    {
        public static readonly string AliasPrefix = "@";
        public static readonly string AssetTypeKey = "AssetType";
        public static readonly string AssetUpdateKey = "update";
        public static readonly string AssetExecuteKey = "execute";
        public static readonly string AssetQueryKey = "from";
        public static readonly string AssetOidKey = "oid";
        public static readonly string ConfigKey = "config";
        public static readonly string CountsOnly = "counts-only";
        public static readonly string AssetTypeName = "AssetTypeName";
        public static readonly string ContextOid = "#ContextOid";
        public static readonly string AddKey = "add";
        public static readonly string RemoveKey = "remove";
        public static readonly string FindKey = "find";
        public static readonly string ReplaceKey = "replace";
        public static readonly string ServicesSaveComment = "Modified through api/asset";
        public static readonly string ServicesCreateAssetComment = "Created through api/asset";
        public static readonly string ArgsKey = "args";
        public static readonly string ListKey = "list";
        public static readonly string OpKey = "op";
        /// <summary>
        /// These three keys form the failure output: CreateFailedCommandOutputNode nests a message
        /// and sourceCommandIndex under "error" in the failed command's JSON.
        /// </summary>
        public static readonly string ErrorKey = "error";
        public static readonly string ErrorMessageKey = "message";
        public static readonly string ErrorStackTraceKey = "stackTrace";
        public static readonly string ErrorSourceCommandIndexKey = "sourceCommandIndex";

        public static readonly string AutoAliasSuffix = "$auto-aliased";

        public static readonly string AttributeChangeComment = "ChangeComment";
    }
}
