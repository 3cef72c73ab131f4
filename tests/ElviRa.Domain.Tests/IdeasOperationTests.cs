/*
 * Tests the Ideas-wrapped meta model end to end against a local HttpListener. The listener records
 * each request as its path plus URL-decoded body, and answers with a status and JSON body that the
 * test can set. The constructor picks a free loopback port and starts the listener on a background
 * loop. It then registers config, logger, user resolver and HTTP agent in the global Locator, and
 * wraps a core model holding only Member through the private WrapWithIdeasMeta. Tests set _status,
 * _reply or _userInfo.Linked before acting, then inspect _requests and _logger.Logged. Dispose
 * closes the listener and resets the Locator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using ElviRa.Domain.Ideas;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.IceNine.Models;
using Xunit;
using static ElviRa.Services;

namespace ElviRa.Domain.Tests {
	// The Ideas adapter as MetaModelHelper wraps it over the core model, talking to a stand-in
	// Ideas service on this machine.
	[Collection("Locator")]
	public class IdeasOperationTests : IDisposable {
		/// <summary>
		/// Registered as the logger and also handed to the HTTPAgent, so exceptions from either
		/// path land in the one list the failure test counts.
		/// </summary>
		class Logger : IExceptionLogger {
			public readonly List<Exception> Logged = new List<Exception>();
			public void Log(Exception e) { Logged.Add(e); }
		}

		/// <summary>
		/// Linked switches the resolved Ideas user id between 7 and DB.Null; the null case must
		/// stop an operation before any request is sent.
		/// </summary>
		class UserInfo : IIdeaUserInfoResolver {
			public bool Linked = true;
			public IdeasUserInfo ResolveForMember(Oid member) { return new IdeasUserInfo(new DB.BigInt(Linked ? 7L : DB.Null), member); }
		}

		// Runs operations the way Services does: through the operation's executor.
		class OperationServices : IServices {
			public Oid LoggedIn { get; set; }
			/// <summary>
			/// Runs the operation's Implementation with this object as its services, so LoggedIn is
			/// the member the operation acts for; every other member throws NotSupportedException,
			/// so any read or save through services fails the test.
			/// </summary>
			public object Execute(IOperation op, Oid oid, IDictionary args, string changeComment) { return ((IMetaOperation)op).Implementation.Execute(oid, args, this, changeComment); }
			public TimeboxStateList TimeboxStateList => null;
			public QueryResult Retrieve(IQuery2 query) { throw new NotSupportedException(); }
			public QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator) { throw new NotSupportedException(); }
			public Oid Save(Asset asset, string changecomment) { throw new NotSupportedException(); }
			public Oid Save(Asset asset, SaveReason reason, string changecomment) { throw new NotSupportedException(); }
			public Oid Save(Asset asset) { throw new NotSupportedException(); }
			public IBatchSave SaveBatch(SaveReason reason, string changecomment) { throw new NotSupportedException(); }
			public Asset GetNewAsset(IAssetType assetType, Oid context) { throw new NotSupportedException(); }
		}

		readonly HttpListener _service = new HttpListener();
		/// <summary>
		/// Filled on the serving thread under a lock; the entry is added before the response is
		/// closed, so it is present once the client's call returns.
		/// </summary>
		readonly List<string> _requests = new List<string>();
		/// <summary>
		/// Read by Serve for every request, so a test must set it before the call it affects; 200
		/// with an empty JSON object is the default.
		/// </summary>
		int _status = 200;
		string _reply = "{}";
		readonly Logger _logger = new Logger();
		readonly UserInfo _userInfo = new UserInfo();
		readonly IMetaModel _meta;
		readonly Oid _reviewer;

		public IdeasOperationTests() {
			// Port 0 lets the OS choose a free loopback port; the listener is stopped at once so
			// HttpListener can bind that port.
			var port = new TcpListener(IPAddress.Loopback, 0);
			port.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port;
			port.Stop();
			_service.Prefixes.Add(url + "/");
			_service.Start();
			// Serve blocks in GetContext, so it runs on a pool thread until Dispose closes the
			// listener.
			Task.Run(() => Serve());

			var resolver = new DictionaryResolver();
			// The Secret reaches the request as ActivationCode=code, as the planning test asserts.
			resolver.Instances[typeof(IdeasConfig)] = new IdeasConfig { IsEnabled = true, Url = url, Secret = "code" };
			resolver.Instances[typeof(IExceptionLogger)] = _logger;
			resolver.Instances[typeof(IIdeaUserInfoResolver)] = _userInfo;
			resolver.Instances[typeof(IHTTPAgent)] = new HTTPAgent(_logger);
			// The Locator is process-wide, hence the shared "Locator" collection and the Reset in
			// Dispose.
			Locator.InitializeWith(resolver);

			var core = new MetaModel(TimeZoneInfo.Utc);
			// The core model holds only Member; the Idea type and its operations come from the
			// wrapper.
			core.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes("<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'><AssetType><Name>Member</Name></AssetType></MetaDataSet>")));
			// The method is non-public and static; if it is renamed, GetMethod returns null and
			// Invoke throws NullReferenceException.
			var wrap = typeof(MetaModelHelper).GetMethod("WrapWithIdeasMeta", BindingFlags.NonPublic | BindingFlags.Static);
			_meta = (IMetaModel)wrap.Invoke(null, new object[] { core });
			_reviewer = Oid.FromToken("Member:20", core);
		}

		void Serve() {
			while(_service.IsListening) {
				HttpListenerContext ctx;
				// Closing the listener makes a pending GetContext throw one of these two
				// exceptions, which ends the loop.
				try { ctx = _service.GetContext(); } catch(HttpListenerException) { return; } catch(ObjectDisposedException) { return; }
				string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				// Path and decoded body are joined by "?", so tests check the path with StartsWith
				// and body fields with Contains.
				lock(_requests) _requests.Add(ctx.Request.Url.AbsolutePath + "?" + WebUtility.UrlDecode(body));
				ctx.Response.StatusCode = _status;
				byte[] reply = Encoding.UTF8.GetBytes(_reply);
				ctx.Response.OutputStream.Write(reply, 0, reply.Length);
				ctx.Response.Close();
			}
		}

		public void Dispose() {
			_service.Close();
			Locator.Reset();
		}

		[Fact]
		public void TheServiceDecidesWhichStatusChangesAnIdeaAllows() {
			// One idea, ID 17, that the service says may be marked planned but not candidate;
			// Total 1 should become the query's total.
			_reply = "{\"List\":[{\"ID\":17,\"CanMarkCandidate\":false,\"CanMarkPlanned\":true}],\"Total\":1}";
			IAssetType idea = _meta.GetAssetType("Idea");
			ISelectStatement select = _meta.GetSelectStatement(idea, false, DB.Null, _reviewer);
			select.Select(idea.GetOperation("MarkCandidate").ValidatorAttribute);
			select.Select(idea.GetOperation("MarkPlanned").ValidatorAttribute);

			Asset found = select.Execute(null, 0, 10, out int total, true).Cast<Asset>().Single();

			Assert.Equal(1, total);
			Assert.Equal("Idea:17", found.Oid.Token);
			Assert.False(found.Can("MarkCandidate"));
			Assert.True(found.Can("MarkPlanned"));
			Assert.StartsWith("/api/Idea?", _requests.Single());
		}

		[Fact]
		public void MarkingAnIdeaPlannedPostsTheReviewerToTheService() {
			IOperation plan = _meta.GetAssetType("Idea").GetOperation("MarkPlanned");
			var services = new OperationServices { LoggedIn = _reviewer };

			// The result is the idea's Oid; the request carries the secret and the logged-in
			// reviewer's token.
			object result = plan.Execute(Oid.FromToken("Idea:17", _meta), services, "planned");

			Assert.Equal("Idea:17", ((Oid)result).Token);
			string request = _requests.Single();
			Assert.StartsWith("/api/Idea/Plan/17?", request);
			Assert.Contains("ActivationCode=code", request);
			Assert.Contains("ReviewerId=Member:20", request);
		}

		[Theory]
		[InlineData(404, "Violation'Ideas'NotFound'Idea", 0)]
		[InlineData(500, "Violation'Ideas'Server Error", 1)]
		public void AFailedCallBecomesAViolation(int status, string message, int logged) {
			// Applies to every reply: a 404 is turned into a not-found violation with nothing
			// logged, while a 500 also logs one exception.
			_status = status;
			IOperation plan = _meta.GetAssetType("Idea").GetOperation("MarkPlanned");

			var error = Assert.Throws<DataException>(() => plan.Execute(Oid.FromToken("Idea:17", _meta), new OperationServices { LoggedIn = _reviewer }, null));

			Assert.Equal(message, error.Message);
			Assert.Equal(logged, _logger.Logged.Count);
		}

		[Fact]
		public void AMemberWithoutAnIdeasUserCannotChangeAnIdea() {
			// With no Ideas user, the operation must fail before calling the service, so _requests
			// stays empty.
			_userInfo.Linked = false;
			IOperation plan = _meta.GetAssetType("Idea").GetOperation("MarkPlanned");

			var error = Assert.Throws<DataException>(() => plan.Execute(Oid.FromToken("Idea:17", _meta), new OperationServices { LoggedIn = _reviewer }, null));

			Assert.Equal("Violation'Security'MustBeIdeasUser", error.Message);
			Assert.Empty(_requests);
		}
	}
}
