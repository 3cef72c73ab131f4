/*
 * Writes one feed entry: start and end, title, summary, content, link, source, id, update date,
 * and an author name with email.
 */
namespace ElviRa.Web.Feed {
	using System;

	public interface INotificationItemWriter {
		void WriteStart();
		void WriteEnd();
		void WriteTitle(string title);
		void WriteSummary(string summary);
		void WriteContent(string content);
		void WriteLink(string link);
		void WriteSource(string title, string source);
		void WriteID(string id);
		void WriteUpdatedDate(DateTime datetime);
		void WriteAuthor(string name, string email);
	}
}
