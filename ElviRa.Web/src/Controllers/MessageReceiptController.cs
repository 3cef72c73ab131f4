/*
 * Renders the message receipt hover. The record is found even if deleted, and it is put in
 * ViewData under assetHover instead of being passed as the partial view's model.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;

namespace ElviRa.Web.Controllers
{
    public class MessageReceiptController : IceNineController
    {
        private readonly IDatabase _database;

        public MessageReceiptController(IDatabase database)
        {
            _database = database;
        }

        public PartialViewResult Hover(string oid)
        {
            ViewData["assetHover"] = _database.FindByIdIncludingDeleted<MessageReceiptHoverViewModel>(oid, null);
            return PartialView();
        }
    }
}
