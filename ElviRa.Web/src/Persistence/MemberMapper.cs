/*
 * Loads and saves Member entities as assets. A read queries a fixed list of attributes, including
 * for deleted members, and copies the single returned asset into a Member. A save creates a new
 * asset when the entity has no Oid. Otherwise it builds an update holding only the name, email and
 * avatar values that differ from the stored member. In both cases the saved oid is then written
 * back onto the entity. Delete and New are not supported and throw.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
    public class MemberMapper : IMapper<Member>
    {
        private readonly IAssetSaver _services;
        private readonly IMetaModel _meta;
        private readonly IRetrieveData _retriever;

        public MemberMapper(IAssetSaver services, IMetaModel meta, IRetrieveData retriever)
        {
            _services = services;
            _meta = meta;
            _retriever = retriever;
        }

        public Member FindById(string oid)
        {
            return Read(oid);
        }

        public void Save(Member entity)
        {
            // A null Oid marks a member that has never been saved.
            var asset = entity.Oid == null ? Create(entity) : Update(entity);

            // Once the returned oid is assigned, saving the same entity again goes through Update.
            entity.Oid = _services.Save(asset);
        }

        public void Delete(string oid)
        {
            throw new NotImplementedException();
        }

        public Member New(string oid)
        {
            throw new NotImplementedException();
        }

        private Member Read(string oidToken)
        {
            var oid = Oid.FromToken(oidToken, _meta);
            // ConsiderDeleted lets this query return members that have been deleted.
            var query = new Query2(oid)
                            {
                                Selection =
                                    new AttributeSelection(
                                    "Name,Nickname,Email,Phone,IsInactive,IdeasUserCache,Avatar,Following,Followers,Description,IsCollaborator,DefaultRole.Name",
                                    oid.AssetType),
                                ConsiderDeleted = true
                            };
            

            var asset = _retriever.Retrieve(query).GetOnlyAsset();
            // Nickname, Phone and Description go through Convert.ToString, while Name, Email and
            // DefaultRole.Name call ToString directly. The bool and Oid casts expect those
            // attributes to hold exactly those types. The default role name is passed through
            // Global.Loc.Resolve before it is stored.
            var member = new Member
                             {
                                 Oid = asset.Oid,
                                 OidToken = asset.Oid.Token,
                                 DisplayName = asset.GetAttributeValue("Name").ToString(),
                                 Nickname = Convert.ToString(asset.GetAttributeValue("Nickname")),
                                 Email = asset.GetAttributeValue("Email").ToString(),
                                 Phone = Convert.ToString(asset.GetAttributeValue("Phone")),
                                 IsInactive = (bool)asset.GetAttributeValue("IsInactive"),
                                 Avatar = (Oid)asset.GetAttributeValue("Avatar"),
                                 Following = asset.GetAttributeValues("Following").Cast<Oid>().Select(t => t.Token).ToList(),
                                 Followers =  asset.GetAttributeValues("Followers").Cast<Oid>().Select(t => t.Token).ToList(),
                                 Description = Convert.ToString(asset.GetAttributeValue("Description")),
                                 IsCollaborator = (bool)asset.GetAttributeValue("IsCollaborator"),
                                 DefaultRoleName = Global.Loc.Resolve(asset.GetAttributeValue("DefaultRole.Name").ToString()),
                             };
            return member;
        }

        private Asset Update(Member updatedMember)
        {
            // The update asset carries only its oid plus the attributes that changed, so unchanged
            // values are not written.
            var asset = new StandardAsset(updatedMember.Oid);

            // The stored member is read again here to compare against, which adds one retrieval to
            // every update.
            var currentMember = Read(updatedMember.OidToken);

            if (currentMember.DisplayName != updatedMember.DisplayName)
            {
                asset.SetAttributeValue("Name", updatedMember.DisplayName);
            }

            if (currentMember.Email != updatedMember.Email)
            {
                asset.SetAttributeValue("Email", updatedMember.Email);
            }

            if (currentMember.Avatar != updatedMember.Avatar)
            {
                asset.SetAttributeValue("Avatar", updatedMember.Avatar);
            }

            return asset;
        }

        private Asset Create(Member entity)
        {
            // A new member gets only Name, Email and Avatar. Other Member fields are not written
            // on create.
            var assetType = _meta.GetAssetType("Member");

            var asset = new StandardAsset(assetType);
            asset.SetAttributeValue("Name", entity.DisplayName);
            asset.SetAttributeValue("Email", entity.Email);
            asset.SetAttributeValue("Avatar", entity.Avatar);

            return asset;
        }
    }
}
