/*
 * A comment is saved under a context path built from its new Idea value: the resolved Idea type
 * name, then OfficialComment, then the idea's key.
 */
namespace ElviRa.Domain.Ideas.Comment {
	public class SaveAsset : SaveAssetBase {
		public SaveAsset(IdeaMetaModel metaModel) : base(metaModel) {}

		protected override string GetContextPath(ISaveContext context){
	        var idea = context.AssetType.GetAttributeDefinition("Idea");
			var ideaSaveType = MetaModel.GetAssetType("Idea");
			Oid ideaOid = (Oid)context.NewValues[idea];
            object ideaKey = ideaOid.Key;
			// For example, type name Idea and key 42 give Idea/OfficialComment/42.
			return string.Format("{0}/OfficialComment/{1}", MetaModel.ResolveTypeName(ideaSaveType),ideaKey);
        }
	}
}
