/*
 * Manages applications by oid token: lists them by owner, creates one and returns a string,
 * revokes, promotes, fetches one by token, and lists public applications.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices;

public interface IApplicationService
{
    IList<Application> GetApplicationsByOwner(string oidToken);
    /// <summary>
    /// isPublic is set at creation; PromoteApplication works on an existing application by oid
    /// token.
    /// </summary>
    string CreateApplication(string name, string description, string ownerOidToken, bool isPublic);
    void RevokeApplication(string oidToken);
    void PromoteApplication(string oidToken);
    Application GetApplication(string token);
    IEnumerable<PublicApplication> GetPublicApplications();
}
