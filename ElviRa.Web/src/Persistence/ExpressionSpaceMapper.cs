/*
 * Maps ExpressionSpace models to stored assets for creation only. Create builds a new asset from
 * the metamodel and retriever held by the base DataMapper, while Read, Update, Delete and New all
 * throw NotSupportedException.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
    public class ExpressionSpaceMapper : DataMapper<ExpressionSpace>
    {
        public ExpressionSpaceMapper(IServices services, IMetaModel meta, IOidBuilder oidBuilder, IRetrieveData retriever) : base(services, meta, oidBuilder, retriever) { }

        protected override ExpressionSpace Read(string oidToken)
        {
            throw new NotSupportedException();
        }

        public override void Delete(string oid)
        {
            throw new NotSupportedException();
        }

        public override ExpressionSpace New(string oid)
        {
            throw new NotSupportedException();
        }

        protected override Asset Update(ExpressionSpace entity)
        {
            throw new NotSupportedException();
        }

        protected override Asset Create(ExpressionSpace entity)
        {
            return CreateBasicExpressionAsset(_meta, _retriever, entity);
        }

        /// <summary>
        /// Looks up the ExpressionSpace asset type, asks the retriever for a new asset of that type
        /// with Oid.Null, and copies only Name across. Because it is static and internal, other
        /// code in the assembly can call it without a mapper instance.
        /// </summary>
        internal static Asset CreateBasicExpressionAsset(IMetaModel metaModel, IRetrieveData services, ExpressionSpace expression)
        {
            IAssetType expressionType = metaModel.GetAssetType("ExpressionSpace");

            Asset asset = services.GetNewAsset(expressionType, Oid.Null);
            asset.SetAttributeValue("Name", expression.Name);

            return asset;
        }
    }
}
