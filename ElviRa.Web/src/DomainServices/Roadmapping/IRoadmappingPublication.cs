namespace ElviRa.Web.DomainServices.Roadmapping {
    using ElviRa.Web.DomainServices.Timeline;
    using ElviRa.Web.Models;

    /// <summary>
    /// Contains a data item model that represents roadmaps that have been published.
    /// When requesting List of Publications this will contain information about each publication.
    /// A "light weight" Data Model used for cross-talking to clients.
    /// </summary>
    public interface IRoadmappingPublication {
        /// <summary>
        /// Pairs a publication's id with its published item, the compact form sent to clients.
        /// </summary>
        PublicationId Id { get; }
        PublishedItem Item { get; }

    }
}
