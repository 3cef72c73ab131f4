/*
 * Emits Eson from IEntityWriter calls, tracking nesting with a stack holding one Level for each
 * open entity or list. An entity writes its header and " {" on one line, and _depth tabs indent
 * its properties; inside a list, Separate adds the commas and EndLine holds back newlines, so the
 * list stays on one line. Every value and id is quoted, so the parser reads them back as strings,
 * and null is written as the bare word null.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ElviRa.EntityStorage {
	public static partial class Eson {
		/// <summary>
		/// Writes what it is told as Eson text: one property a line, lists on one line, every value
		/// quoted.
		/// </summary>
		public class Writer : IEntityWriter {
			private sealed class Level {
				/// <summary>
				/// First records whether a list has had an item yet; Separate returns before
				/// reading it at entity levels.
				/// </summary>
				public bool IsList;
				public bool First = true;
			}

			private readonly TextWriter _out;
			private readonly Stack<Level> _levels = new Stack<Level>();
			private int _depth;

			public Writer(TextWriter output) {
				_out = output;
			}

			public void BeginEntity(string type, string id) {
				// An entity inside a list gets its comma too, while its own properties still break
				// lines because its own level is not a list.
				Separate();
				_out.Write(type);
				if (id != null) {
					_out.Write(' ');
					_out.Write(Quote(id));
				}
				_out.WriteLine(" {");
				_depth++;
				_levels.Push(new Level());
			}

			public void Property(string name) {
				_out.Write(new string('\t', _depth));
				_out.Write(name);
				_out.Write(": ");
			}

			public void Value(string value) {
				Separate();
				_out.Write(value == null ? "null" : Quote(value));
				EndLine();
			}

			public void BeginList() {
				Separate();
				_out.Write('[');
				_levels.Push(new Level { IsList = true });
			}

			public void EndList() {
				// Popped first so EndLine sees the enclosing level: a list that is a property
				// value ends the line, a list inside another list does not.
				_levels.Pop();
				_out.Write(']');
				EndLine();
			}

			public void EndEntity() {
				// Depth drops before the brace is written, so the closing brace takes the
				// indentation of the enclosing level.
				_levels.Pop();
				_depth--;
				_out.Write(new string('\t', _depth));
				_out.Write('}');
				EndLine();
			}

			private bool InList {
				get { return _levels.Count > 0 && _levels.Peek().IsList; }
			}

			/// <summary>
			/// Puts a comma before every list item but the first.
			/// </summary>
			private void Separate() {
				if (!InList)
					return;
				var level = _levels.Peek();
				if (!level.First)
					_out.Write(", ");
				level.First = false;
			}

			private void EndLine() {
				if (!InList)
					_out.WriteLine();
			}

			private static string Quote(string value) {
				var sb = new StringBuilder("\"");
				foreach (var c in value) {
					// The escapes are the ones Parser.Quoted reads back: a quote or backslash gets
					// a backslash before it, and newline, return and tab become \n, \r and \t.
					if (c == '"' || c == '\\') sb.Append('\\').Append(c);
					else if (c == '\n') sb.Append("\\n");
					else if (c == '\r') sb.Append("\\r");
					else if (c == '\t') sb.Append("\\t");
					else sb.Append(c);
				}
				return sb.Append('"').ToString();
			}
		}
	}
}
