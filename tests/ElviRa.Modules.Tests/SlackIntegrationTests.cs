/*
 * Drives the Slack integration module end to end in memory: HTTP requests go through a Web API
 * HttpServer with no network listener, and domain events go through the InternalMessenger to the
 * module's handler. Both paths build their SlackService over the same MemoryConfigRepository, so
 * each test checks both the HTTP reply and what landed in _store. Send and Body are the only way
 * tests talk to the API. The logged-in member is "Member:42" throughout, which is why stored
 * configurations use member id 42.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Web.Http;
using System.Web.Http.Dependencies;
using ElviRa.Contract.Domain.Events;
using ElviRa.DocumentStorage;
using ElviRa.Infrastructure.Messaging;
using ElviRa.MemberServices;
using ElviRa.Module.SlackIntegration;
using ElviRa.Module.SlackIntegration.Config;
using ElviRa.Module.SlackIntegration.Controllers;
using ElviRa.Module.SlackIntegration.Handlers;
using ElviRa.Module.SlackIntegration.Services;
using ElviRa.ServiceLocator;
using ElviRa.Web;
using ElviRa.Web.Framework.ModelBinders;
using ElviRa.Web.Util;
using Newtonsoft.Json.Linq;
using WebApi.Hal;
using Xunit;

namespace ElviRa.Modules.Tests
{
	public class SlackIntegrationTests
	{
		/// <summary>
		/// Passed as both the personal and the global repository of every SlackService, so the
		/// controller and the handler read and write one dictionary.
		/// </summary>
		private readonly MemoryConfigRepository _store = new MemoryConfigRepository();
		/// <summary>
		/// The module is constructed on this messenger, so Publish here reaches its handler.
		/// </summary>
		private readonly InternalMessenger _messenger = new InternalMessenger();
		private readonly HttpClient _client;

		public SlackIntegrationTests()
		{
			// Joined as Global.Application_Start joins the host: one set of services behind both the
			// locator and Web API's dependency resolver (there StructureMap; here the test's own
			// instances), then the module, which subscribes its handler and adds its HAL formatter to
			// the global Web API configuration, then attribute routes. Web API also maps ElviRa.Web's
			// controllers, whose attributes reach for the locator.
			var services = new Services
			{
				[typeof(SlackApiController)] = () => new SlackApiController(new SlackService(new LoggedIn(), _store, _store), new AppProperties()),
				[typeof(FullCaseJsonSerializerFormatter)] = () => new FullCaseJsonSerializerFormatter(new V1JsonSerializer()),
				[typeof(HandleMessageSent)] = () => new HandleMessageSent(new AppProperties(), new SlackService(new LoggedIn(), _store, _store)),
				// Built only when Web API maps ElviRa.Web's ActivityStream action; it binds nothing here.
				[typeof(ActivityStreamRequestBinder)] = () => new ActivityStreamRequestBinder(null, null)
			};
			// The locator is static, so each test instance's constructor replaces the services the
			// previous test installed.
			Locator.InitializeWith(services);
			new SlackIntegrationModule(_messenger);
			var config = new HttpConfiguration();
			config.MapHttpAttributeRoutes();
			// The module adds its HAL formatter to the global configuration each time it is
			// constructed; Last takes the newest one, even if earlier test instances left theirs
			// behind.
			config.Formatters.Add(GlobalConfiguration.Configuration.Formatters.OfType<JsonHalMediaTypeFormatter>().Last());
			// GetService returns null for unregistered types, and Web API then creates those
			// itself.
			config.DependencyResolver = services;
			config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
			// HttpServer as the client's handler runs the whole Web API pipeline (routing,
			// binding, formatters) in process.
			_client = new HttpClient(new HttpServer(config));
			// Asking for hal+json makes content negotiation pick the HAL formatter, which is what
			// puts _links and _embedded in the bodies the tests read.
			_client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/hal+json"));
		}

		/// <summary>
		/// The path is relative to the controller's route prefix; with no json the request has no
		/// content, as for GET and DELETE.
		/// </summary>
		private HttpResponseMessage Send(HttpMethod method, string path, string json = null) =>
			_client.SendAsync(new HttpRequestMessage(method, "http://localhost/Integration/slack/api/" + path)
			{
				Content = json == null ? null : new StringContent(json, Encoding.UTF8, "application/json")
			}).Result;

		/// <summary>
		/// Blocks on the read and throws if the body is not a JSON object.
		/// </summary>
		private static JObject Body(HttpResponseMessage response) => JObject.Parse(response.Content.ReadAsStringAsync().Result);

		[Fact]
		public void MemberAddsAWebhookAndListsIt()
		{
			var created = Send(HttpMethod.Post, "NotificationConfiguration", @"{""name"":""team"",""incomingWebhookUrl"":""https://hooks.example/T1""}");

			Assert.Equal(HttpStatusCode.Created, created.StatusCode);
			var body = Body(created);
			var id = (string)body["id"];
			// The self link and the delete link share one URL; only the HTTP method tells them
			// apart.
			Assert.Equal("http://localhost/Integration/slack/api/NotificationConfiguration/" + id, (string)body["_links"]["self"]["href"]);
			Assert.Equal("http://localhost/Integration/slack/api/NotificationConfiguration/" + id, (string)body["_links"]["notificationConfiguration-delete"]["href"]);
			Assert.Equal("https://hooks.example/T1", ((NotificationConfiguration)_store.Items.Single().Value).IncomingWebhookUrl);

			var list = Body(Send(HttpMethod.Get, "NotificationConfiguration"));
			Assert.Equal("team", (string)list["_embedded"]["notificationConfiguration"].Single()["name"]);
		}

		/// <summary>
		/// Each bad input yields exactly one error: an empty URL is "required", a relative URL is
		/// "Malformed", and a missing name is "required" for Name.
		/// </summary>
		[Theory]
		[InlineData(@"{""name"":""team"",""incomingWebhookUrl"":""""}", "The IncomingWebhookUrl field is required.")]
		[InlineData(@"{""name"":""team"",""incomingWebhookUrl"":""hooks/T1""}", "Malformed Url: hooks/T1")]
		[InlineData(@"{""incomingWebhookUrl"":""https://hooks.example/T1""}", "The Name field is required.")]
		public void InvalidWebhooksAreRefusedWithTheirErrors(string json, string error)
		{
			var response = Send(HttpMethod.Post, "NotificationConfiguration", json);

			Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
			Assert.Equal(new[] { error }, Body(response)["errors"].Select(e => (string)e));
			// A refused request stores nothing.
			Assert.Empty(_store.Items);
		}

		[Fact]
		public void UnknownWebhookIsNotFound()
		{
			var response = Send(HttpMethod.Delete, "NotificationConfiguration/nope");

			Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
			Assert.Equal("Slack Configuration not found", (string)Body(response)["errors"].Single());
		}

		[Fact]
		public void FailedPostToTheWebhookIsRecordedOnTheConfiguration()
		{
			// Nothing listens on port 9 here, so the post fails and the failure is stored.
			var webhook = new NotificationConfiguration { Name = "team", IncomingWebhookUrl = "http://127.0.0.1:9/hook" };
			// Stored before the Stored subscription below, so this write does not signal the
			// event.
			_store.StorePersonal(42, SlackService.MemberConfigType, webhook.Id, webhook);
			var saved = new ManualResetEventSlim();
			// StorePersonal raises Stored on every write, so the next write after this line is the
			// handler recording its result.
			_store.Stored += () => saved.Set();

			// "Member:42" matches the member id 42 that the configuration was stored under.
			_messenger.Publish(new MessageSent
			{
				RecipientOidToken = "Member:42",
				Title = "Hello",
				AssetSource = new AssetSource { OidToken = "Story:7", Name = "A story", Number = "S-7" }
			});

			// The wait lets the handler store its result from another thread; a timeout means it
			// never stored anything.
			Assert.True(saved.Wait(TimeSpan.FromSeconds(30)));
			Assert.StartsWith("Exception: ", _store.RetrievePersonal<NotificationConfiguration>(42, SlackService.MemberConfigType, webhook.Id).LastSlackResponse);
		}

		private class LoggedIn : IRetrieveLoggedIn
		{
			public string CurrentlyLoggedIn() => "Member:42";
		}

		private class AppProperties : IWebApplicationProperties
		{
			public string ServerBaseUrl => "http://localhost";
			public string ApplicationVirtualPath => "/";
		}

		/// <summary>The services the program's container would give, built by the test.</summary>
		private class Services : Dictionary<Type, Func<object>>, IResolver, IDependencyResolver
		{
			public object GetService(Type serviceType) => TryGetValue(serviceType, out var create) ? create() : null;
			public IEnumerable<object> GetServices(Type serviceType) => Enumerable.Empty<object>();
			/// <summary>
			/// Returning itself means every request scope uses the same factories, and the empty
			/// Dispose leaves the resolver usable afterwards.
			/// </summary>
			public IDependencyScope BeginScope() => this;
			public void Dispose() { }
			/// <summary>
			/// Unlike GetService, an unregistered type throws KeyNotFoundException here.
			/// </summary>
			public T Resolve<T>() where T : class => (T)this[typeof(T)]();
			public T Resolve<T>(string name) where T : class => Resolve<T>();
			public T Resolve<T>(Type subType) where T : class => (T)this[subType]();
			/// <summary>
			/// Returns one instance, never all implementations.
			/// </summary>
			public IList<T> ResolveAll<T>() where T : class => new List<T> { Resolve<T>() };
			public IResolver With(Type argType, object a) => this;
		}

		/// <summary>Personal and global configuration kept in memory, keyed as the repositories key it.</summary>
		private class MemoryConfigRepository : IPersonalConfigRepository, IGlobalConfigRepository
		{
			/// <summary>
			/// Keys read "member/type/instance"; global entries use member 0.
			/// </summary>
			public readonly Dictionary<string, object> Items = new Dictionary<string, object>();
			public event Action Stored;

			public T RetrievePersonal<T>(int member, string type, string instance) => Items.TryGetValue($"{member}/{type}/{instance}", out var v) ? (T)v : default;
			/// <summary>
			/// The trailing slash in the prefix keeps member 4 from matching "42/type/..." keys.
			/// The returned keys are the full dictionary keys, and ToList takes a snapshot.
			/// </summary>
			public IEnumerable<KeyValuePair<string, T>> RetrievePersonal<T>(int member, string type) =>
				Items.Where(i => i.Key.StartsWith($"{member}/{type}/")).Select(i => new KeyValuePair<string, T>(i.Key, (T)i.Value)).ToList();
			public void StorePersonal<T>(int member, string type, string instance, T value) { Items[$"{member}/{type}/{instance}"] = value; Stored?.Invoke(); }
			/// <summary>
			/// Deleting does not raise Stored.
			/// </summary>
			public void DeletePersonal(int member, string type, string instance) => Items.Remove($"{member}/{type}/{instance}");
			public T RetrieveGlobal<T>(string type, string instance) => RetrievePersonal<T>(0, type, instance);
			public IEnumerable<KeyValuePair<string, T>> RetrieveGlobal<T>(string type) => RetrievePersonal<T>(0, type);
			public void StoreGlobal<T>(string type, string instance, T value) => StorePersonal(0, type, instance, value);
			public void DeleteGlobal(string type, string instance) => DeletePersonal(0, type, instance);
		}
	}
}
