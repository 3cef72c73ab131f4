/*
 * Manages expression spaces: creating, renaming, changing who follows them, and listing them.
 * Every change to an existing space goes through ModifySpace, which applies one attribute edit to
 * a fresh asset for the space's oid and saves it through IServices. Reads go through the mapping
 * query builder, and GetMySpaces filters on the logged-in member.
 */
using System.Collections.Generic;
using ElviRa.Eventing;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices
{
    public partial class ExpressionSpaceService : IExpressionSpaceService
    {
        private readonly IMappingBuilder _query;
        private readonly IDatabase _database;
        private readonly IServices _services;
        private readonly IOidBuilder _oidBuilder;
        private readonly IEventQueue _eventQueue;

        public ExpressionSpaceService(
            IMappingBuilder query,
            IDatabase database,
            IServices services,
            IOidBuilder oidBuilder,
            IEventQueue eventQueue)
        {
            _query = query;
            _database = database;
            _services = services;
            _oidBuilder = oidBuilder;
            _eventQueue = eventQueue;
        }

        public void Create(ExpressionSpace space)
        {
            _database.Save(space);
        }

        public void Follow(string oidToken)
        {
            // Follow and Unfollow act for the logged-in member, passing that member's token as the
            // only follower.
            AddFollowers(oidToken, _services.LoggedIn.Token);
        }

        public void Unfollow(string oidToken)
        {
            RemoveFollowers(oidToken, _services.LoggedIn.Token);
        }

        public void Rename(string oidToken, string name)
        {
            ModifySpace(oidToken, space => space.SetAttributeValue("Name", name));
        }

        /// <summary>
        /// members is a params array, so callers can add or remove several follower tokens in one
        /// save. An empty array still reaches ModifySpace and triggers a save.
        /// </summary>
        public void RemoveFollowers(string oidToken, params string[] members)
        {
            ModifySpace(oidToken, space => space.RemoveAttributeValues("Followers", members));
        }

        public void AddFollowers(string oidToken, params string[] members)
        {
            ModifySpace(oidToken, space => space.AddAttributeValues("Followers", members));
        }

        private void ModifySpace(string oidToken, System.Action<StandardAsset> action)
        {
            // The space is not loaded first. A new StandardAsset holding only the oid receives the
            // edit, so only the attribute touched by action is set on it when it is saved.
            var spaceOid = _oidBuilder.BuildOidWith(oidToken);
            var space = new StandardAsset(spaceOid);
            action(space);
            _services.Save(space);
        }
        
        public ExpressionSpace GetSpace(string oidToken)
        {
            return _query.For<ExpressionSpace>().Retrieve(oidToken);
        }

        public IEnumerable<ExpressionSpace> GetMySpaces()
        {
            return _query.For<ExpressionSpace>().Where("Followers", _services.LoggedIn).Retrieve();
        }

        public IEnumerable<ExpressionSpace> GetAllSpaces()
        {
            return _query.For<ExpressionSpace>().Retrieve();
        }
    }
}
