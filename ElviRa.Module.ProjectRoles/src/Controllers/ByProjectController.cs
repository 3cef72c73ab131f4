/*
 * Answers GET requests with the projects that match a filter and, for each, the members holding an
 * effective role in it; with no filter at all it returns plain usage text instead. Projects are
 * queried first with the first page entry and the sort, then members are queried once against the
 * tokens of those projects. Each project and member pair is checked for an effective role, and the
 * members found are paged in memory per project. Errors thrown along the way are turned into HTTP
 * responses by the exception filter on the action.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using ElviRa.AssetRepository;
using ElviRa.Module.ProjectRoles.Models;
using System.Collections.Generic;
using System.Linq;
using System;
using ElviRa.Localization;

namespace ElviRa.Module.ProjectRoles.Controllers
{
    // Inside the namespace, so that it wins over the core library's ElviRa.Role.
    using Role = ElviRa.Module.ProjectRoles.Models.Role;

    [RoutePrefix("api/ProjectRoles/ByProject")]
    public class ByProjectController : ApiController
    {
        private readonly IProjectRolesQueryServices _projectRolesQueryServices;
        private readonly IQuerySecurityRole _querySecurityRole;
        private readonly ILocalizerResolver _resolveLocalizations;
        private readonly IRamlTextHelper _ramlTextHelper;

        public ByProjectController(IProjectRolesQueryServices projectRolesQueryServices, IQuerySecurityRole querySecurityRole,
            ILocalizerResolver resolveLocalizations, IRamlTextHelper ramlTextHelper)
        {
            _projectRolesQueryServices = projectRolesQueryServices;
            _querySecurityRole = querySecurityRole;
            _resolveLocalizations = resolveLocalizations;
            _ramlTextHelper = ramlTextHelper;
        }

        /// <summary>
        /// The filter sends a plain FormatException back as 400 and any other exception except
        /// HttpResponseException as 500.
        /// </summary>
        [Route("")]
        [ProjectRolesExceptionFilter]
        public IHttpActionResult Get([FromUri]string where = null, [FromUri]string memberswhere = null, PagingList page = null, string sort = null)
        {
            var results = new List<ProjectMemberRoles>();

            // The test is against null, so an empty where string still runs the query rather than
            // returning the usage text.
            if (where != null || memberswhere != null)
            {
                // The first page entry pages the projects; the second, if present, pages each
                // project's members.
                var projectPage = page != null ? page[0] : null;
                // The sort is passed only to the project query; the member query gets none.
                var projects = _projectRolesQueryServices.QueryProjects(where, page: projectPage, sort: sort);
                if (projects.Count > 0)
                {
                    var members = _projectRolesQueryServices.QueryMembers(memberswhere, projects.Select(m => m.OidToken).ToList());
                    // If no member matches, the loop is skipped and the response is 200 with no
                    // assets and a total of 0. Unlike the member controller, an empty memberswhere
                    // gives no fallback here.
                    if (members.Count > 0)
                    {
                        foreach (var project in projects)
                        {
                            // The same member page is reused for every project, so each project's
                            // members are paged from its own start.
                            var memberPage = page != null && page.Count > 1 ? page[1] : null;
                            var projectsMemberRoles = GetProjectMemberRoles(project, members, memberPage);
                            // Projects with no member roles on the current member page are always
                            // left out, whatever the filters.
                            if (projectsMemberRoles.MemberRoles.Count > 0)
                                results.Add(projectsMemberRoles);
                        }
                    }
                }

                // Total counts only the projects in this response. If 5 projects are on the page
                // and 2 have no roles, Total is 3, not the number of matches across all pages.
                var responseContent = new ProjectRolesByProjectGetOKResponseContent()
                {
                    Assets = results,
                    Total = results.Count
                };

                return Ok(responseContent);
            }
            else
            {
                // The usage text is built from the request's Url helper and is sent as UTF-8 plain
                // text.
                var httpResponseMessage = new HttpResponseMessage(HttpStatusCode.OK)
                {
                    Content = new StringContent(_ramlTextHelper.GetUsageTextByProject(Url), Encoding.UTF8, "text/plain")
                };

                return ResponseMessage(httpResponseMessage);
            }
        }

        /// <summary>
        /// Same in-memory paging as in the member controller: only members with an effective role
        /// in the scope count toward skip and size.
        /// </summary>
        private ProjectMemberRoles GetProjectMemberRoles(IAssetBase scope, IList<IAssetBase> members, Paging page)
        {
            // Skip counts role holders passed over before the start, and count counts those added.
            var memberRoles = new List<MemberRole>();
            int count = 0;
            int skip = 0;

            if (page == null)
                page = new Paging(ProjectRolesConstants.DefaultSize);

            foreach (var member in members)
            {
                // This makes one lookup per member until the page fills, so a project with few
                // role holders is checked against every member.
                var role = _querySecurityRole.GetEffectiveRole(member.OidToken, scope.OidToken);

                if (role.Exists)
                {
                    // A negative start is taken as its absolute value.
                    if (skip >= Math.Abs(page.Start))
                    {
                        // With start 1 and size 2, and members A with no role and B, C and D with
                        // roles, B is skipped, C and D are added, and the loop breaks after D.
                        count++;
                        memberRoles.Add(new MemberRole()
                        {
                            IsOwner = role.Owner,
                            Member = new Member()
                            {
                                OidToken = member.OidToken,
                                Name = member["Name"].ToString(),
                                Email = member["Email"].ToString(),
                                DefaultRole = new Role()
                                {
                                    OidToken = member["DefaultRole"].ToString(),
                                    Name = _resolveLocalizations.Resolve(member["DefaultRole.Name"].ToString()),
                                },
                            },
                            Role = new Role()
                            {
                                OidToken = role.OidToken,
                                Name = _projectRolesQueryServices.QueryRoleName(role.OidToken),
                            },
                        });
                    }
                    else
                        skip++;
                }

                // This check runs for members without a role as well, but only an added member can
                // raise count to the size.
                if (count >= page.Size)
                    break;
            }

            return new ProjectMemberRoles()
            {
                Project = new Project()
                {
                    OidToken = scope.OidToken,
                    Name = scope["Name"].ToString(),
                },
                MemberRoles = memberRoles,
            };
        }
    }
}
