/*
 * Fluent stream query contract. Each filter method on IIntermediateStreamRequest returns an
 * IStreamRequest, which adds date bounds, paging and total flags, can branch again through If, and
 * accepts an IMapping through Modify.
 */
using System;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models
{
    public interface IIntermediateStreamRequest<T> where T : new()
    {
        IStreamRequest<T> InSpace(params string [] oidTokens);
        IStreamRequest<T> InTeamRoom(string oidToken);
        IStreamRequest<T> InPlanningRoom(string oidToken);
        IStreamRequest<T> AuthoredBy(params string [] oidTokens);
        IStreamRequest<T> Mentions(params string[] oidTokens);
        IStreamRequest<T> Involving(params string [] oidTokens);
        IStreamRequest<T> InConversationContainingExpression(params string[] oidTokens);
        IStreamRequest<T> Search(string query);
        IStreamRequest<T> MyStream();
        IStreamRequest<T> OnlyMine();
    }

    public interface IStreamRequest<T> : IIntermediateStreamRequest<T> where T : new()
    {
        DateTime? before { get; set; }
        DateTime? since { get; set; }
        int? start { get; set; }
        int? count { get; set; }
        bool is_in_my_stream { get; set; }
        /// <summary>
        /// Returns the intermediate type, so the next call must be one of its filter methods.
        /// </summary>
        IIntermediateStreamRequest<T> If(bool condition);
        void Modify(IMapping<T> mapping);
        bool needTotal { get; set; }
    }
}
