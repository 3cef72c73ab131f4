/*
 * Writes feed-level parts such as start, end, title, author, link and update date, and hands out
 * item writers bound to a given TextWriter.
 */
namespace ElviRa.Web.Feed {
	using System;
	using System.IO;

	public interface INotificationFeedWriter {
		void WriteStart();
		void WriteEnd();
		void WriteTitle(string title);
		void WriteDescription(string description);
		void WriteAuthor(string author);
		void WriteID(string id);
		void WriteLink(string link);
		void WriteUpdatedDate(DateTime datetime);
		void Flush();

		INotificationItemWriter CreateItem(TextWriter writer);
	}
}
