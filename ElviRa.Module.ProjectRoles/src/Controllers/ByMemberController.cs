/*
 * Answers GET requests for project roles grouped by member. With a member filter or a project
 * filter, it queries members first. It then queries the projects tied to those members and, for
 * each member, asks the security role service for the effective role in each project, paging that
 * list. With neither filter it returns the usage text for this endpoint. The optional page list
 * carries two windows: the first pages the member query, the second pages each member's roles.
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

    [RoutePrefix("api/ProjectRoles/ByMember")]
    public class ByMemberController : ApiController
    {
        private readonly IProjectRolesQueryServices _projectRolesQueryServices;
        private readonly IQuerySecurityRole _querySecurityRole;
        private readonly ILocalizerResolver _resolveLocalizations;
        private readonly IRamlTextHelper _ramlTextHelper;

        public ByMemberController(IProjectRolesQueryServices projectRolesQueryServices, IQuerySecurityRole querySecurityRole, 
            ILocalizerResolver resolveLocalizations, IRamlTextHelper ramlTextHelper)
        {
            _projectRolesQueryServices = projectRolesQueryServices;
            _querySecurityRole = querySecurityRole;
            _resolveLocalizations = resolveLocalizations;
            _ramlTextHelper = ramlTextHelper;
        }

        /// <summary>
        /// A page of "10,0;5,2" asks for 10 members from item 0 and, for each member, 5 roles after
        /// skipping 2. With no second window, each member gets up to 50 roles from the start.
        /// </summary>
        [Route("")]
        [ProjectRolesExceptionFilter]
        public IHttpActionResult Get([FromUri]string where = null, [FromUri]string projectswhere = null, PagingList page = null, string sort = null)
        {
            var results = new List<MemberProjectRoles>();

            // Either filter alone is enough to run the query, and an empty string still counts as
            // given here.
            if (where != null || projectswhere != null)
            {
                var memberPage = page != null ? page[0] : null;
                var members = _projectRolesQueryServices.QueryMembers(where, page: memberPage, sort: sort);
                if (members.Count > 0)
                {
                    // The members' tokens are passed as the inclusion for the Members relation,
                    // and the projects filter is applied only when it is not blank.
                    var projects = _projectRolesQueryServices.QueryProjects(projectswhere, members.Select(m => m.OidToken).ToList());
                    // When a projects filter is given but matches nothing, no member is listed;
                    // without one, members are listed even when they have no projects.
                    if (projects.Count > 0 || string.IsNullOrWhiteSpace(projectswhere))
                    {
                        foreach (var member in members)
                        {
                            var projectPage = page != null && page.Count > 1 ? page[1] : null;
                            var memberProjectRoles = GetMemberProjectRoles(member, projects, projectPage);

                            // With a projects filter, members holding no role in the matching
                            // projects are left out.
                            if (string.IsNullOrWhiteSpace(projectswhere))
                                results.Add(memberProjectRoles);
                            else if (memberProjectRoles.ProjectRoles.Count > 0)
                                results.Add(memberProjectRoles);
                        }
                    }
                }

                // Total is the number of members returned, counted after the member page and the
                // filtering above.
                var responseContent = new ProjectRolesByMemberGetOKResponseContent()
                {
                    Assets = results,
                    Total = results.Count
                };

                return Ok(responseContent);
            }
            else
            {
                var httpResponseMessage = new HttpResponseMessage(HttpStatusCode.OK)
                {
                    Content = new StringContent(_ramlTextHelper.GetUsageTextByMember(Url), Encoding.UTF8, "text/plain")
                };

                return ResponseMessage(httpResponseMessage);
            }
        }

        /// <summary>
        /// Walks the projects in query order and counts only those where the member's role exists:
        /// the first |Start| such projects are skipped and up to Size are kept. For Size 2, Start 1
        /// and roles in projects A, B, C and D, A is skipped, B and C are kept, and the loop stops
        /// before D.
        /// </summary>
        private MemberProjectRoles GetMemberProjectRoles(IAssetBase member, IList<IAssetBase> projects, Paging page)
        {
            var projectRoles = new List<ProjectRole>();
            int count = 0;
            int skip = 0;

            if (page == null)
                page = new Paging(ProjectRolesConstants.DefaultSize);

            foreach (var project in projects)
            {
                var role = _querySecurityRole.GetEffectiveRole(member.OidToken, project.OidToken);

                if (role.Exists)
                {
                    if (skip >= Math.Abs(page.Start))
                    {
                        count++;
                        projectRoles.Add(new ProjectRole()
                        {
                            IsOwner = role.Owner,
                            Project = new Project()
                            {
                                OidToken = project.OidToken,
                                Name = project["Name"].ToString(),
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

                // Stops once a full page is collected, so later projects are not checked for
                // roles.
                if (count >= page.Size)
                    break;
            }

            // The member fields come from those selected in the member query, and the default
            // role's name is localized.
            return new MemberProjectRoles()
            {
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
                ProjectRoles = projectRoles,
            };
        }
    }
}
