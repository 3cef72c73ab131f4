/*
 * Serves the dialog that turns an existing asset into a new Idea. Index prefills summary and
 * description from the source asset and lists the forums, and CategoryList returns the categories
 * of a chosen forum as a partial view. Ok and OkAndView create the Idea through HandleAction,
 * which runs GenerateIdea only for a logged-in user and turns known data errors into a localized
 * JSON errors array. GenerateIdea saves the Idea before adding its key to the source asset's Ideas
 * attribute.
 */
namespace ElviRa.Web.Controllers
{
    using System;
    using System.Linq;

    using System.Web.Mvc;

    using ElviRa.Web.Config;
    using ElviRa.Web.Framework;
    using ElviRa.Web.Models;
    using ElviRa.Web.Util;
    using ElviRa.Meta;

    /// <summary>
    /// Turns off ASP.NET request validation for every action here, so posted text containing markup
    /// reaches the actions instead of being rejected.
    /// </summary>
    [ValidateInput(false)]
    public class GenerateIdeaController : IceNineController {

        private readonly IMetaModel _meta;
        private readonly IDataRetriever _retriever;
        private readonly IContextManager _contextManager;
        private readonly IAssetSaver _saver;
        private readonly ILocalizer _loc;
        private readonly IUrlResolver _urlResolver;

        public GenerateIdeaController(IMetaModel meta, IDataRetriever retriever, IContextManager contextManager, IAssetSaver saver, ILocalizer localizer, IUrlResolver urlResolver) {
            _meta = meta;
            _retriever = retriever;
            _contextManager = contextManager;
            _saver = saver;
            _loc = localizer;
            _urlResolver = urlResolver;
        }

        /// <summary>
        /// Reads only Name and Description of the asset named by the token id; the raw token is
        /// kept in Asset so the later create request can name the source asset again.
        /// </summary>
        public ActionResult Index(string id) {
            var oid = Oid.FromToken(id, _meta);
            var attributes = new AttributeSelection("Name,Description", oid.AssetType);
            var asset = _retriever.Retrieve(oid, attributes);

            var forumType = _meta.GetAssetType("IdeaForum");
            var query = new Query2(forumType) {
                Selection = new AttributeSelection { forumType.NameAttribute },
                OrderBy = new OrderBy(forumType.DefaultOrderByAttribute, Order.Ascending)
            };
            var forums = _retriever.Retrieve(query).Assets;

            var viewModel = new GenerateIdeaViewModel {
                Asset = id,
                Summary = asset.GetAttributeValue("Name").ToString(),
                Description = asset.GetAttributeValue("Description").ToString(),
                EmptySelectionLabel = _loc.Resolve("None"),
                Forums = forums.Select(delegate(Asset forum) {
                    // Select is deferred, so these options are built when the view enumerates
                    // Forums; each option's value is the forum's oid token.
                    return new SelectListItem {
                        Value = forum.Oid.Token,
                        Text = forum.GetAttributeValue(forumType.NameAttribute).ToString()
                    };
                })
            };

            return View(viewModel);
        }

        public ActionResult CategoryList(string forum) {

            // DB.Str wraps the raw parameter so a null forum maps to Oid.Null instead of being
            // parsed, and IsValidForum then reports false to the view.
            var forumString = new DB.Str(forum);
            var forumOid = forumString.IsNull ? Oid.Null : Oid.FromToken(forumString, _meta);
            var categoryType = _meta.GetAssetType("IdeaCategory");
            var query = new Query2(categoryType) {
                Selection = new AttributeSelection { categoryType.NameAttribute },
                OrderBy = new OrderBy(categoryType.DefaultOrderByAttribute, Order.Ascending)
            };
            // Restricts the category query to categories whose Forum attribute matches forumOid.
            query.Include(categoryType.GetAttributeDefinition("Forum"), forumOid);
            var categories = _retriever.Retrieve(query).Assets;

            var viewModel = new CategoryListViewModel {
                IsValidForum = !forumOid.IsNull,
                EmptySelectionLabel = _loc.Resolve("None"),
                Categories = categories.Select(delegate(Asset category){
                    return new SelectListItem {
                        Value = category.Oid.Token,
                        Text = category.GetAttributeValue(categoryType.NameAttribute).ToString()
                    };
                })
            };

            return PartialView(viewModel);
        }

        public ActionResult Ok(GenerateIdeaRequest request) {
            return HandleAction(() => new {
                token = GenerateIdea(request).Token
            });
        }

        /// <summary>
        /// Same as Ok, but also resolves a permalink for the new Idea and returns it with the
        /// token.
        /// </summary>
        public ActionResult OkAndView(GenerateIdeaRequest request) {
            return HandleAction(() => {
                var oid = GenerateIdea(request);
                var permalink = _urlResolver.Permalink(oid);
                return new {
                    token = oid.Token,
                    permalink
                };
            });
        }

        /// <summary>
        /// Without a login the code is never run and an empty object is returned. MultipleException
        /// yields one localized message per inner error, DataException a one-element errors array;
        /// any other exception leaves the action.
        /// </summary>
        private ActionResult HandleAction(Func<object> code) {
            try {
                return Json(Security.IsLoggedIn ? code() : new { });
            }
            catch(MultipleException e) {
                return Json(new { errors = e.Select(inner => _loc.Resolve(inner.Message)) });
            }
            catch(DataException e) {
                return Json(new { errors = new [] {_loc.Resolve(e.Message)}});
            }
        }

        private Oid GenerateIdea(GenerateIdeaRequest request) {
            var type = _meta.GetAssetType("Idea");
            var forum = Oid.FromToken(request.Forum, _meta);
            var category = Oid.FromToken(request.Category, _meta);
            var newIdea = new StandardAsset(type);
            newIdea.SetAttributeValue(type.GetAttributeDefinition("Category"), category);
            newIdea.SetAttributeValue(type.NameAttribute, request.Summary);
            newIdea.SetAttributeValue(type.DescriptionAttribute, request.Description);
            newIdea.SetAttributeValue(type.GetAttributeDefinition("Author"), GetAuthor());

            var oid = Oid.FromToken(request.Asset, _meta);
            var asset = new StandardAsset(oid);

            // The Idea is saved first; the key added to the source asset below is read from
            // newIdea only after this save.
            _saver.Save(newIdea);

            // Ideas is looked up on the source asset's own type, so any asset type passed in
            // request.Asset is linked the same way.
            asset.AddAttributeValue(asset.AssetType.GetAttributeDefinition("Ideas"), newIdea.Oid.Key);
            _saver.Save(asset);

            return newIdea.Oid.Momentless;
        }

        /// <summary>
        /// Reads IdeasUserCache.IdeasUserID through the current member; a value of 42 becomes an
        /// IdeaUser oid with key 42, while DB.Null leaves the Idea with Oid.Null as author.
        /// </summary>
        private Oid GetAuthor() {            
            var member = _contextManager.MemberContext;
            var ideasUserId = _retriever.RetrieveValue(member, member.AssetType.GetAttributeDefinition("IdeasUserCache.IdeasUserID"));

            if(ideasUserId != DB.Null) {
                return new Oid(_meta.GetAssetType("IdeaUser"), new DB.Int(ideasUserId).ToInt32());
            }
            return Oid.Null;
        }
    }
}
