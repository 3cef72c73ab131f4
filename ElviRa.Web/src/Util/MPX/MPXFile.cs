/*
 * Holds the records of an MPX project file in memory and writes them back out in a fixed section
 * order. Add sorts each record by its runtime type. Kinds that occur once replace any earlier
 * record of the same kind, while calendars, resources, tasks and comments are collected in lists.
 * Lookups use the current task or resource table-definition record to turn a field identifier into
 * a column position, then scan the records for the first one whose item at that position equals
 * the given value. MPXRecord is the base for the records and keeps a reference to the owning file.
 */
using System;
using System.Collections;
using System.IO;

namespace ElviRa.Web.Util.MPX 
{	
	public class MPXFile
	{
		private CreationRecord _creationrecord;
		private DefaultSettingsRecord _defaults;
		private DateTimeSettingsRecord _datetime;
		private ArrayList _calendars; 
		private ProjectHeaderRecord _project;
		private IMPXRecord _resourcelayout;
		private ArrayList _resources;
		private IMPXRecord _tasklayout;
		private ArrayList _tasks;
		private ArrayList _content;			

        public char SeperatorChar = ',';
        public string DateTimeFormat = "yyyy'-'MM'-'dd HH':'mm':'ss";

		public MPXFile()
		{
			_calendars = new ArrayList();
			_resources = new ArrayList();
			_tasks = new ArrayList();
			_content = new ArrayList();
		}

		/// <summary>
		/// The first matching type test wins, and any other record type throws. Numeric and text
		/// table definitions share one slot, so adding one replaces the other.
		/// </summary>
		public void Add(IMPXRecord record) 
		{
			if(record is CreationRecord)
			{
				_creationrecord = (CreationRecord)record;
				return;
			}
			if(record is DefaultSettingsRecord)
			{
				_defaults = (DefaultSettingsRecord)record;
				return;
			}
			if(record is DateTimeSettingsRecord)
			{
				_datetime = (DateTimeSettingsRecord)record;
				return;
			}
			if(record is BaseCalendarDefinitionRecord)
			{
				_calendars.Add(record);
				return;
			}
			if(record is ProjectHeaderRecord)
			{
				_project = (ProjectHeaderRecord)record;
				return;
			}
			if(record is NumericResourceTableDefinitionRecord)
			{
				_resourcelayout = record;
				return;
			}
			if(record is TextResourceTableDefinitionRecord)
			{
				_resourcelayout = record;
				return;
			}
			if(record is ResourceRecord)
			{
				_resources.Add(record);
				return;
			}
			if(record is NumericTaskTableDefinitionRecord)
			{
				_tasklayout = record;
				return;
			}
			if(record is TextTaskTableDefinitionRecord)
			{
				_tasklayout = record;
				return;
			}
			if(record is TaskRecord)
			{
				_tasks.Add(record);
				// Tasks go into two lists. _tasks gives the positions that FindTaskNumber returns,
				// while _content keeps tasks and comments interleaved in the order added, for
				// rendering.
				_content.Add(record);
				return;
			}
			if(record is CommentRecord)
			{
				_content.Add(record);
				return;
			}			
			throw new Exception("Invalid MPX Record (" + record.GetType().FullName + ")");
		}

		/// <summary>
		/// A numeric layout is searched by the enum's integer value and a text layout by the enum's
		/// name. The result is -1 when no layout is set; otherwise FindItem's result is returned as
		/// is.
		/// </summary>
		public int FindTaskLayoutIndex(NumericTaskItem item)
		{
			if(_tasklayout == null) return -1;		
			if(_tasklayout is NumericTaskTableDefinitionRecord)
				return ((NumericTaskTableDefinitionRecord)_tasklayout).FindItem(Convert.ToInt32(item));
			return ((TextTaskTableDefinitionRecord)_tasklayout).FindItem(item.ToString());
		}

		public int FindResourceLayoutIndex(NumericResourceItem item)
		{
			if(_resourcelayout == null) return -1;		
			if(_resourcelayout is NumericResourceTableDefinitionRecord)
				return ((NumericResourceTableDefinitionRecord)_resourcelayout).FindItem(Convert.ToInt32(item));
			return ((TextResourceTableDefinitionRecord)_resourcelayout).FindItem(item.ToString());
		}

		public TaskRecord FindTask(NumericTaskItem item, object value)
		{
			int index = FindTaskNumber(item, value);
			if(index == -1) return null;
			return (TaskRecord)_tasks[index];
		}

		/// <summary>
		/// The returned number is the task's position in the order tasks were added, not a field of
		/// the task. The first match wins.
		/// </summary>
		public int FindTaskNumber(NumericTaskItem item, object value)
		{
			int layoutindex = FindTaskLayoutIndex(item);
			if(layoutindex == -1) return -1;
			for(int index = 0; index < _tasks.Count; index++) 
			{
				TaskRecord task = (TaskRecord)_tasks[index];
				if(task.Items[layoutindex].Equals(value)) return index;
			}
			return -1;
		}

		public ResourceRecord FindResource(NumericResourceItem item, object value)
		{
			int layoutindex = FindResourceLayoutIndex(item);
			if(layoutindex == -1) return null;
			foreach(ResourceRecord record in _resources)
				if(record.Items[layoutindex].Equals(value)) return record;
			return null;
		}

		/// <summary>
		/// Sections are written as creation, defaults, date-time settings, calendars, project
		/// header, resource layout, resources and task layout, then tasks and comments in the order
		/// added. Unset slots are skipped. Tasks are written only from _content, so each appears
		/// once.
		/// </summary>
		public void Render(TextWriter writer) 
		{
			WriteRecord(_creationrecord, writer);
			WriteRecord(_defaults, writer);
			WriteRecord(_datetime, writer);
			WriteRecord(_calendars, writer);
			WriteRecord(_project, writer);													
			WriteRecord(_resourcelayout, writer);
			WriteRecord(_resources, writer);
			WriteRecord(_tasklayout, writer);
			WriteRecord(_content, writer);
		}

		private void WriteRecord(IMPXRecord record, TextWriter writer)
		{
			if(record == null) return;
			record.Render(writer);
		}

		private void WriteRecord(ArrayList list, TextWriter writer)
		{
			if(list == null) return;
			foreach(IMPXRecord record in list)
				record.Render(writer);
		}
	}

	/// <summary>
	/// Base for records that keep a reference to the owning file, so subclasses can reach
	/// file-level state through File.
	/// </summary>
	public abstract class MPXRecord : IMPXRecord
	{
		private MPXFile _file;

		public MPXRecord(MPXFile file)
		{
			_file = file;
		}

		protected MPXFile File {get {return _file;}}

		public abstract int RecordNumber { get; }

		/// <summary>
		/// A record with no fields of its own is written as its record number alone on a line.
		/// </summary>
		public virtual void Render(TextWriter writer)
		{
			writer.Write(RecordNumber);
			writer.WriteLine();
		}

		/// <summary>
		/// Trims the value and doubles any double quotes. It wraps the value in double quotes when
		/// it holds a comma or an apostrophe. Example: a,"b" becomes "a,""b""". The tests look at
		/// the untrimmed input.
		/// </summary>
		protected string EscapeValue(string input)
		{
			char[] seperators = new char[] {',','\''};
			string output = input.Trim();
			if(input.IndexOf('\"') >= 0) 
				output = output.Replace("\"", "\"\"");
			if(input.IndexOfAny(seperators) >= 0) 
				output = "\"" + output + "\"";
			return output;
		}
		
	}

	
}
