/*
 * Web API endpoints for the logged-in member's Slack notification configurations (create, read one
 * or all, update, delete), plus a Setup call that stores the server base URL. Each action
 * delegates to ISlackService and wraps the result in HAL representations. All links come from one
 * LinkTemplates built in the constructor. The configuration actions carry the exception filter, so
 * a SlackIntegrationException from validation or the service becomes an error response with its
 * status and messages. Setup has no filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Http;
using System.Web.Http.ModelBinding;
using ElviRa.Module.SlackIntegration.Attributes;
using ElviRa.Module.SlackIntegration.Config;
using ElviRa.Module.SlackIntegration.Exceptions;
using ElviRa.Module.SlackIntegration.Resources;
using ElviRa.Module.SlackIntegration.Services;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Module.SlackIntegration.Controllers
{
    [RoutePrefix("Integration/slack/api")]
    public class SlackApiController : ApiController
    {
        private readonly ISlackService _slackService;
        private readonly LinkTemplates _linkTemplates;

        public SlackApiController(ISlackService slackService, IWebApplicationProperties webApplicationProperties)
        {
            if (slackService == null) throw new ArgumentNullException("slackService");
            if (webApplicationProperties == null) throw new ArgumentNullException("webApplicationProperties");

            _slackService = slackService;
            _linkTemplates = new LinkTemplates(webApplicationProperties.ServerBaseUrl + webApplicationProperties.ApplicationVirtualPath + "Integration/slack/api");
        }

        [HttpPost]
        [Route("NotificationConfiguration")]
        [SlackIntegrationExceptionFilter]
        public IHttpActionResult AddNotificationConfiguration([FromBody]NotificationConfiguration notificationConfiguration)
        {
            // Runs before the service call, so an invalid body never reaches storage. It throws
            // instead of returning, which lets the filter build the 400 response.
            ValidateModelState();
            var savedConfig = _slackService.AddNotificationConfiguration(notificationConfiguration);
            // The Location header is the relative path "NotificationConfiguration/" plus the id
            // the stored configuration carries.
            return Created("NotificationConfiguration/"+savedConfig.Id, new NotificationConfigurationRepresentation(_linkTemplates, savedConfig));
        }

        [HttpPut]
        [Route("NotificationConfiguration/{id}")]
        [SlackIntegrationExceptionFilter]
        public IHttpActionResult UpdateNotificationConfiguration([FromBody]NotificationConfiguration notificationConfiguration, string id)
        {
            // Name is marked Required, so a PUT body without a Name is rejected here even though
            // UpdateWith would keep the stored name.
            ValidateModelState();
            // The route id selects the stored configuration. UpdateWith ignores any Id in the
            // body.
            var updatedConfig = _slackService.UpdateNotificationConfiguration(id, notificationConfiguration);
            return Ok(new NotificationConfigurationRepresentation(_linkTemplates, updatedConfig));
        }


        [HttpGet]
        [Route("NotificationConfiguration/{id}")]
        [SlackIntegrationExceptionFilter]
        public IHttpActionResult GetNotificationConfiguration(string id)
        {
            var config = _slackService.GetNotificationConfiguration(id);
            return Ok(new NotificationConfigurationRepresentation(_linkTemplates, config));
        }

        [HttpGet]
        [Route("NotificationConfiguration")]
        [SlackIntegrationExceptionFilter]
        public IHttpActionResult GetNotificationConfigurations()
        {
            // Select is lazy; ToList on the next line builds every representation before the list
            // resource wraps them.
            var configs = _slackService.GetAllNotificationConfigurations().Select(nc => new NotificationConfigurationRepresentation(_linkTemplates, nc));
            return Ok(new NotificationconfigurationRepresentationList(_linkTemplates, configs.ToList()));
        }

        [HttpDelete]
        [Route("NotificationConfiguration/{id}")]
        [SlackIntegrationExceptionFilter]
        public IHttpActionResult DeleteNotificationConfiguration(string id)
        {
            _slackService.DeleteNotificationConfiguration(id);
            // Answers a delete with the member's remaining configurations rather than an empty
            // body.
            return GetNotificationConfigurations();
        }
        [HttpPost]
        [Route("Setup")]
        public IHttpActionResult Setup()
        {
            var href = HttpContext.Current.Request.Url.AbsoluteUri;
            var serverBaseUrl = href.Remove(href.LastIndexOfOrdinal("Integration"));
            var integrationConfiguration = new IntegrationConfiguration{V1BaseUrl = serverBaseUrl};
            _slackService.SaveIntegrationConfiguration(integrationConfiguration);
            return Ok(new IntegrationConfigurationRepresentation(_linkTemplates, integrationConfiguration));
        }

        /// <summary>
        /// Gathers the error messages of every model state entry into one list and throws them as a
        /// single 400 SlackIntegrationException. The filter then returns all the messages together.
        /// </summary>
        private void ValidateModelState()
        {
            if (!ModelState.IsValid)
            {
                var errors = new List<string>();
                foreach (ModelState state in ModelState.Values)
                {
                    errors.AddRange(state.Errors.Select(e => e.ErrorMessage).ToList());
                }

                throw new SlackIntegrationException(errors, HttpStatusCode.BadRequest);
            }

        }

    }
}
