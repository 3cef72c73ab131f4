/*
 * Drives the project-roles web API end to end against an in-memory asset repository, and checks
 * the API's RAML usage text and its paging parser. Each request builds a fresh HttpConfiguration
 * whose dependency resolver constructs ByProjectController over the test Repository, so a request
 * goes through attribute routing into the controller and comes back as JSON. The Repository
 * records each filter, include, page and sort call of its Builder as text in Calls. Tests use that
 * record to tell what the controller pushed down to the repository from what it did in memory.
 * SampleRepository supplies two scopes, four members, two roles and effective roles for four
 * member/scope pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Hosting;
using ElviRa.AssetRepository;
using ElviRa.Localization;
using ElviRa.Module.ProjectRoles;
using ElviRa.Module.ProjectRoles.Controllers;
using ElviRa.Module.ProjectRoles.Models;
using Xunit;

namespace ElviRa.Data.Tests
{
  public class ProjectRolesTests
  {
    // An in-memory asset repository: assets by type or by token, paged like the real one.
    class Repository : IAssetRepository
    {
      /// <summary>
      /// Every asset Retrieve can return. A builder matches an entry when the query source equals
      /// its whole OID token or its asset type name.
      /// </summary>
      public readonly List<IAssetBase> Assets = new List<IAssetBase>();
      /// <summary>
      /// Effective roles are keyed as member token, '@', scope token, for example
      /// "Member:10@Scope:1".
      /// </summary>
      public readonly Dictionary<string, IRole> Roles = new Dictionary<string, IRole>();
      /// <summary>
      /// Text trace of builder calls in call order, such as "Scope page 1,0" or "Scope filter
      /// Name='Alpha'".
      /// </summary>
      public readonly List<string> Calls = new List<string>();
      /// <summary>
      /// The source must be a string token or type name, or the cast throws. Each query gets a new
      /// builder, so paging state never carries over from one query to the next.
      /// </summary>
      public IFluentQueryBuilder Query(object assetSource) => new Builder(this, (string)assetSource);
      /// <summary>
      /// A pair with no entry gets a role with a null token that neither owns nor exists, not null,
      /// so callers can test Exists.
      /// </summary>
      public IRole GetEffectiveRole(string member, string scope) =>
        Roles.TryGetValue(member + "@" + scope, out var role) ? role : new Role(null, false, false);
      /// <summary>
      /// Write operations are outside these tests; each of them throws, so an unexpected write
      /// fails the test.
      /// </summary>
      public IAssetBase New(string assetTypeName, object attributes = null) => throw new NotSupportedException();
      public IAssetBase Create(IAssetBase asset, string changeComment) => throw new NotSupportedException();
      public string QueryDirect(string query) => throw new NotSupportedException();
      public IAssetBase Create(string assetTypeName, string changeComment, object attributes = null) => throw new NotSupportedException();
      public object ProcessBulkCommand(object bulkCommands, string jobId = "") => throw new NotSupportedException();
      public object ProcessBulkCommandForPreview(object bulkCommands) => throw new NotSupportedException();
    }

    class Builder : IFluentQueryBuilder
    {
      readonly Repository _repository;
      readonly string _source;
      /// <summary>
      /// The defaults take everything from the first match: size int.MaxValue, start 0.
      /// </summary>
      int _size = int.MaxValue, _start;
      public Builder(Repository repository, string source) { _repository = repository; _source = source; }
      public IFluentQueryBuilder From(object assetSource) => this;
      public IFluentQueryBuilder Select(params object[] selections) => this;
      public IFluentQueryBuilder Filter(params string[] filterTokens)
      {
        // Like the real filter parser, an unreadable token is a FormatException.
        if (filterTokens.Any(t => t.Contains("=="))) throw new FormatException("Invalid filter token " + string.Join(",", filterTokens));
        // A readable filter is only recorded, never applied, because Retrieve ignores it. Tests
        // check the recorded text, and results still hold every match of the source.
        _repository.Calls.Add(_source + " filter " + string.Join(",", filterTokens));
        return this;
      }
      public IFluentQueryBuilder Include(string attributeName, object value) { _repository.Calls.Add(_source + " include " + attributeName); return this; }
      /// <summary>
      /// Stores the paging for Retrieve. For example, Page(1, 0) later skips none and takes one.
      /// </summary>
      public IFluentQueryBuilder Page(int size, int start = 0) { _repository.Calls.Add(_source + " page " + size + "," + start); _size = size; _start = start; return this; }
      public IFluentQueryBuilder Sort(string attributeName) { _repository.Calls.Add(_source + " sort " + attributeName); return this; }
      public IFluentQueryBuilder NeedTotal(bool needTotal) => this;
      /// <summary>
      /// Source "Scope" yields Scope:1 then Scope:2 in insertion order, and a prior Page(1,0) keeps
      /// only Scope:1. Filter, sort and include do not change the result.
      /// </summary>
      public IList<IAssetBase> Retrieve() =>
        _repository.Assets.Where(a => a.OidToken == _source || a.AssetTypeName == _source).Skip(_start).Take(_size).ToList();
    }

    class Asset : IAssetBase
    {
      readonly Dictionary<string, object> _values = new Dictionary<string, object>();
      /// <summary>
      /// Attributes come as alternating name and value arguments. An odd count throws
      /// IndexOutOfRangeException on the missing value.
      /// </summary>
      public Asset(string oidToken, params object[] nameValues)
      {
        OidToken = oidToken;
        for (int i = 0; i < nameValues.Length; i += 2) _values[(string)nameValues[i]] = nameValues[i + 1];
      }
      public string OidToken { get; }
      /// <summary>
      /// The type name is the text before the first colon, so "Member:10" gives "Member". A token
      /// without a colon is its own type name.
      /// </summary>
      public string AssetTypeName => OidToken.Split(':')[0];
      public object Attributes => _values;
      /// <summary>
      /// Reading an attribute that was never set throws KeyNotFoundException from the dictionary.
      /// </summary>
      public object this[string attributeName] { get => _values[attributeName]; set => _values[attributeName] = value; }
      public void AddRelatedAsset(string relationName, IAssetBase asset) { }
      public void AddRelatedAssetByReference(string relationName, string oidTokenOrMoniker) { }
    }

    class Role : IRole
    {
      public Role(string oidToken, bool owner, bool exists) { OidToken = oidToken; Owner = owner; Exists = exists; }
      public string OidToken { get; }
      public bool Owner { get; }
      public bool Exists { get; }
    }

    class Localizer : ILocalizerResolver
    {
      /// <summary>
      /// Keeps the text after the last apostrophe, so "Role.Name'Observer" resolves to "Observer".
      /// A tag without one gets LastIndexOf -1 and comes back whole.
      /// </summary>
      public string Resolve(string tag) => tag.Substring(tag.LastIndexOf('\'') + 1);
    }

    class NoRaml : IRamlTextHelper
    {
      public string GetUsageTextAll(System.Web.Http.Routing.UrlHelper url) => throw new NotSupportedException();
      public string GetUsageTextByMember(System.Web.Http.Routing.UrlHelper url) => throw new NotSupportedException();
      public string GetUsageTextByProject(System.Web.Http.Routing.UrlHelper url) => throw new NotSupportedException();
    }

    /// <summary>
    /// Members 10 to 13 all default to Role:1. In Scope:1, member 10 owns Role:2, 12 holds Role:2
    /// and 13 holds Role:1. In Scope:2 only 11 holds a role, Role:1. Every other pair answers a
    /// role that does not exist.
    /// </summary>
    static Repository SampleRepository()
    {
      var repository = new Repository();
      repository.Assets.Add(new Asset("Scope:1", "Name", "Alpha"));
      repository.Assets.Add(new Asset("Scope:2", "Name", "Beta"));
      foreach (var id in new[] { 10, 11, 12, 13 })
        repository.Assets.Add(new Asset("Member:" + id, "Name", "M" + id, "Email", "m" + id + "@example.com", "DefaultRole", "Role:1", "DefaultRole.Name", "Role.Name'Observer"));
      repository.Assets.Add(new Asset("Role:1", "Name", "Role.Name'Observer"));
      repository.Assets.Add(new Asset("Role:2", "Name", "Role.Name'Developer"));
      repository.Roles["Member:10@Scope:1"] = new Role("Role:2", true, true);
      repository.Roles["Member:12@Scope:1"] = new Role("Role:2", false, true);
      repository.Roles["Member:13@Scope:1"] = new Role("Role:1", false, true);
      repository.Roles["Member:11@Scope:2"] = new Role("Role:1", false, true);
      return repository;
    }

    // Builds the controllers the way the host's resolver does, with the module's own query services.
    class Resolver : System.Web.Http.Dependencies.IDependencyResolver
    {
      readonly Repository _repository;
      public Resolver(Repository repository) { _repository = repository; }
      /// <summary>
      /// Only ByProjectController is built, and it shares one repository between the module's query
      /// services and the controller. For any other type the resolver returns null, which tells Web
      /// API to create the type itself.
      /// </summary>
      public object GetService(Type serviceType) =>
        serviceType == typeof(ByProjectController)
          ? new ByProjectController(new ProjectRolesQueryServices(_repository, new Localizer()), _repository, new Localizer(), new NoRaml())
          : null;
      public IEnumerable<object> GetServices(Type serviceType) => Enumerable.Empty<object>();
      /// <summary>
      /// Scopes reuse the resolver itself and Dispose does nothing, so no per-request object is
      /// released.
      /// </summary>
      public System.Web.Http.Dependencies.IDependencyScope BeginScope() => this;
      public void Dispose() { }
    }

    /// <summary>
    /// Builds a new configuration per call, so routes and the resolver see only this repository.
    /// MapHttpAttributeRoutes must come before EnsureInitialized, which runs the attribute-route
    /// setup. An in-memory HttpServer answers, so no socket is opened.
    /// </summary>
    static HttpResponseMessage Get(Repository repository, string pathAndQuery)
    {
      var config = new HttpConfiguration { DependencyResolver = new Resolver(repository) };
      config.MapHttpAttributeRoutes();
      config.EnsureInitialized();
      using (var client = new HttpClient(new HttpServer(config)))
        return client.GetAsync("http://localhost/" + pathAndQuery).Result;
    }

    /// <summary>
    /// Fails the test unless the status is 200, then reads the JSON body into the response model.
    /// </summary>
    static ProjectRolesByProjectGetOKResponseContent ByProject(Repository repository, string query)
    {
      var response = Get(repository, "api/ProjectRoles/ByProject?" + query);
      Assert.Equal(System.Net.HttpStatusCode.OK, response.StatusCode);
      return response.Content.ReadAsAsync<ProjectRolesByProjectGetOKResponseContent>().Result;
    }

    /// <summary>
    /// Trace of page=1,0;2,1, which asks for one project from 0 and two members from 1. The builder
    /// returns only Scope:1, whose members with existing roles are 10, 12 and 13. Skipping one
    /// leaves 12 (Developer) and 13 (Observer).
    /// </summary>
    [Fact]
    public void RolesByProjectPagesProjectsInTheRepositoryAndMembersInMemory()
    {
      var repository = SampleRepository();

      // The where value is URL-encoded Name='Alpha'. The builder records it without applying it,
      // so Total 1 comes from the project page size of one.
      var content = ByProject(repository, "where=Name%3D'Alpha'&page=1,0;2,1");

      // Projects: first page of one; members: only those with a role count, skip one, take two.
      Assert.Contains("Scope page 1,0", repository.Calls);
      Assert.Contains("Scope filter Name='Alpha'", repository.Calls);
      Assert.Equal(1, content.Total);
      var project = content.Assets.Single();
      Assert.Equal("Alpha", project.Project.Name);
      Assert.Equal(new[] { "Member:12", "Member:13" }, project.MemberRoles.Select(r => r.Member.OidToken));
      Assert.Equal(new[] { "Developer", "Observer" }, project.MemberRoles.Select(r => r.Role.Name));
      Assert.Equal("Observer", project.MemberRoles[0].Member.DefaultRole.Name);
    }

    [Fact]
    public void ProjectsWithoutMemberRolesAreLeftOut()
    {
      var repository = SampleRepository();
      // Gamma gets no effective role for any member.
      repository.Assets.Add(new Asset("Scope:3", "Name", "Gamma"));

      // No page is given, so default sizes apply. Expected: Alpha keeps members 10, 12 and 13,
      // Beta keeps 11, and Gamma is dropped.
      var content = ByProject(repository, "memberswhere=IsInactive%3D'false'");

      Assert.Equal(new[] { "Alpha", "Beta" }, content.Assets.Select(a => a.Project.Name));
      Assert.Equal(new[] { 3, 1 }, content.Assets.Select(a => a.MemberRoles.Count));
    }

    /// <summary>
    /// The first row's '==' makes Filter throw FormatException, which is expected as a 400 carrying
    /// its message and one exception entry. The second row reaches a member role whose Role:2 asset
    /// was removed, and is expected as a 500 with a generic message and no exception entries.
    /// </summary>
    [Theory]
    [InlineData("where=Name%3D%3D'x'", 400, "Invalid filter token Name=='x'", 1)]
    [InlineData("where=Name%3D'Alpha'", 500, "An internal server error occurred.", 0)] // no asset for Role:2
    public void ErrorsAreAnsweredByTheModulesFilter(string query, int status, string message, int exceptions)
    {
      var repository = SampleRepository();
      repository.Assets.RemoveAll(a => a.OidToken == "Role:2");

      var response = Get(repository, "api/ProjectRoles/ByProject?" + query);

      Assert.Equal(status, (int)response.StatusCode);
      var error = response.Content.ReadAsAsync<Error>().Result;
      Assert.Equal(message, error.Message);
      Assert.Equal(exceptions, error.Exceptions.Count);
    }

    /// <summary>
    /// Reads the page text through the TypeConverter registered for PagingList and checks only the
    /// first pair.
    /// </summary>
    [Theory]
    [InlineData("2", 2, 0)]        // a bare size starts at 0
    [InlineData("x;1,2", 50, 0)]   // an unreadable pair gets the default size
    public void PageValuesAreReadAsSizeAndStart(string page, int size, int start)
    {
      var list = (PagingList)TypeDescriptor.GetConverter(typeof(PagingList)).ConvertFrom(page);
      Assert.Equal(size, list[0].Size);
      Assert.Equal(start, list[0].Start);
    }

    static System.Web.Http.Routing.UrlHelper Url(string uri)
    {
      var request = new HttpRequestMessage(HttpMethod.Get, uri);
      // UrlHelper reads the configuration from the request properties, so an empty one is set
      // there.
      request.Properties[HttpPropertyKeys.HttpConfigurationKey] = new HttpConfiguration();
      return new System.Web.Http.Routing.UrlHelper(request);
    }

    [Fact]
    public void DescriptionIsTheEmbeddedRamlWithBaseUriOfTheRequest()
    {
      var text = new RamlTextHelper().GetUsageTextAll(Url("http://example.test/app/api/ProjectRoles"));

      Assert.StartsWith("#%RAML 1.0", text);
      // Carriage returns are removed so the check holds for both CRLF and LF line ends.
      Assert.Contains("\nbaseUri: http://example.test/app/api\n", text.Replace("\r", ""));
      Assert.Contains("/ByProject:", text);
      Assert.Contains("/ByMember:", text);
    }

    [Fact]
    public void ByProjectDescriptionIsTheHeaderAndItsOwnSection()
    {
      // The per-endpoint text is expected to hold the header and the ByProject section, with its
      // response type and memberswhere parameter, and not the ByMember-only projectswhere.
      var text = new RamlTextHelper().GetUsageTextByProject(Url("http://example.test/app/api/ProjectRoles/ByProject"));

      Assert.StartsWith("#%RAML 1.0", text);
      Assert.Contains("ProjectRolesByProjectGetOKResponseContent:", text);
      Assert.Contains("memberswhere:", text);
      Assert.DoesNotContain("projectswhere:", text);
    }
  }
}
