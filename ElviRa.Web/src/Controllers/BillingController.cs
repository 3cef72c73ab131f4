/*
 * Serves the billing partials of the account area to signed-in users who hold the ManageMembers
 * privilege. The billing page first registers with the billing service when there is no
 * registration or the current one is stale. It then passes a view model from the service locator
 * to the view. Usage data becomes a view model through the endowment service's builder, and
 * attachments are streamed directly from the billing service.
 */
using System;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Billing;
using ElviRa.Web.Controllers;

using Attachment = ElviRa.Web.Models.Billing.Attachment;

namespace ElviRa.Web.Controllers
{
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0)]
    [RequiresPrivilege("ManageMembers", Order = 1)]
    public class BillingController : IceNineController
    {
        private readonly IBillingService _billing;
        private readonly IEndowObjects _endowmentService;

        public BillingController(IBillingService billing, IEndowObjects endowObjects)
        {
            _billing = billing;
            _endowmentService = endowObjects;
        }

        [HttpGet]
        public ActionResult Billing()
        {
            if (!_billing.IsRegistered || _billing.IsRegistrationStale)
            {
                // Only a Failure result sets the error key. The partial is rendered whatever the
                // outcome, so the view has to handle both the error key and the billing model
                // being present.
                if (_billing.Register() == RegistrationResult.Failure)
                {
                    ViewData["errorkey"] = "Account'UnableToRegister";
                }
            }

            ViewData["billing"] = Locator.Resolve<BillingViewModel>();

            return PartialView("Billing");
        }

        [HttpGet]
        public PartialViewResult Usage()
        {
            var usage = _billing.GetUsage();
            ViewData["usage"] = _endowmentService.Endow(usage)
                .With<ModelBuilders.IBuildAViewModel<UsageViewModel>>()
                .Build();

            return PartialView("Usage");
        }

        [HttpGet]
        public PartialViewResult ElviRaContact()
        {
            // A null contact is replaced by an empty one, so the view always gets an object to
            // bind to.
            ViewData["v1contact"] = _billing.GetElviRaContact() ?? new ElviRaContact();
            return PartialView("ElviRaContact");
        }

        [HttpGet]
        public FileResult Attachment(string opportunityId)
        {
            try
            {
                Attachment attachment = _billing.GetAttachment(opportunityId);
                return File(attachment.Stream, attachment.ContentType);
            }
            catch (Exception ex)
            {
                // Any exception raised while fetching the attachment or building the file result
                // is rethrown with a message key. Disabled billing becomes a security error and
                // every other failure becomes a data error, each keeping the original exception as
                // its inner exception.
                if (ex is BillingDisabledException)
                {
                    throw new SecurityException("Account'UnableToRegister", ex);
                }
                else
                {
                    throw new DataException("Account'Attachment'Download'Error", ex);
                }
            }
        }
    }
}
