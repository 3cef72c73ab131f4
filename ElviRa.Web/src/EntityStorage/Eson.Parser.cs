/*
 * Recursive-descent reader that turns Eson text into IParseProcessor calls in text order. Peek
 * skips blanks and // comments and runs before every token, so blanks may appear between any two
 * tokens. File reads top-level entities until the end; Entity handles both the braced property
 * form and the bracketed short-hand form; Value tells a list, a quoted string, an inline entity
 * and a bare word apart, stepping back when a word followed by a scalar does not open an entity.
 * Malformed text raises FormatException with a line number.
 */
using System;
using System.Text;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Eson, the text form of entity spaces:
	///   Type "id" { Property: "value", List: ["a", "b"], Child: Type { ... } }
	///   Type "id" ("value", ...)     -- short hand, for types marked ShortHand
	/// Values are quoted strings or bare words; the word null is no value. Commas are optional and
	/// // starts a comment to the end of the line.
	/// </summary>
	public static partial class Eson {
		public static class Parser {
			public static void Parse(string text, IParseProcessor processor) {
				new Reader(text, processor).File();
			}

			private sealed class Reader {
				private readonly string _text;
				private readonly IParseProcessor _processor;
				private int _pos;

				public Reader(string text, IParseProcessor processor) {
					_text = text ?? string.Empty;
					_processor = processor;
				}

				public void File() {
					while (Peek() != '\0') {
						var type = Word();
						string id = null;
						// A top-level entity has an id unless its body opens at once, so Settings
						// { ... } gets a null id.
						if (Peek() != '{' && Peek() != '(')
							id = Scalar();
						Entity(type, id);
					}
				}

				private void Entity(string type, string id) {
					_processor.BeginEntity(type, id);
					if (Peek() == '{') {
						_pos++;
						// Text that ends before the '}' makes Peek return '\0'; Scalar then
						// throws, so the loop cannot run past the text.
						while (Peek() != '}') {
							var name = Scalar();
							Expect(':');
							_processor.Property(name);
							Value();
							Comma();
						}
						// Steps over the closing brace that Peek just found.
						_pos++;
					} else {
						// Anything but '{' or '(' here raises FormatException expecting '('.
						Expect('(');
						while (Peek() != ')') {
							Value();
							Comma();
						}
						_pos++;
					}
					_processor.EndEntity();
				}

				private void Value() {
					var c = Peek();
					if (c == '[') {
						_pos++;
						_processor.BeginList();
						while (Peek() != ']') {
							Value();
							Comma();
						}
						_pos++;
						_processor.EndList();
						return;
					}
					if (c == '"') {
						_processor.Value(Quoted());
						return;
					}
					// A bare word may be a value or the type of an inline entity.
					var word = Word();
					var after = Peek();
					if (after == '{' || after == '(') {
						Entity(word, null);
						return;
					}
					// A word followed by a scalar opens an entity only if a body comes next: Item
					// "x" { ... } is an inline entity with id x, but in [a b] the b is followed by
					// ']', so the position is reset and a alone becomes the value.
					if (after == '"' || IsWordChar(after)) {
						var mark = _pos;
						var id = Scalar();
						if (Peek() == '{' || Peek() == '(') {
							Entity(word, id);
							return;
						}
						_pos = mark;
					}
					// Only the bare word null means no value; a quoted "null" stays a string.
					_processor.Value(word == "null" ? null : word);
				}

				private void Comma() {
					if (Peek() == ',')
						_pos++;
				}

				private string Scalar() {
					return Peek() == '"' ? Quoted() : Word();
				}

				private string Word() {
					// Called for its skipping of blanks and comments, so start is taken at the
					// word itself.
					Peek();
					var start = _pos;
					while (_pos < _text.Length && IsWordChar(_text[_pos]))
						_pos++;
					if (_pos == start)
						throw Error("a name or value");
					return _text.Substring(start, _pos - start);
				}

				private string Quoted() {
					Expect('"');
					var sb = new StringBuilder();
					while (true) {
						if (_pos >= _text.Length)
							throw Error("closing quote");
						var c = _text[_pos++];
						if (c == '"')
							return sb.ToString();
						// A backslash takes the next character: n, r and t become control
						// characters, and any other, such as a quote or a backslash, is kept as it
						// is. A backslash at the very end is appended as it is, and the next pass
						// throws for the missing quote.
						if (c == '\\' && _pos < _text.Length) {
							c = _text[_pos++];
							if (c == 'n') c = '\n';
							else if (c == 'r') c = '\r';
							else if (c == 't') c = '\t';
						}
						sb.Append(c);
					}
				}

				private void Expect(char c) {
					if (Peek() != c)
						throw Error("'" + c + "'");
					_pos++;
				}

				/// <summary>
				/// Skips blanks and comments; gives '\0' at the end of the text.
				/// </summary>
				private char Peek() {
					while (_pos < _text.Length) {
						if (char.IsWhiteSpace(_text[_pos])) {
							_pos++;
						} else if (_text[_pos] == '/' && _pos + 1 < _text.Length && _text[_pos + 1] == '/') {
							while (_pos < _text.Length && _text[_pos] != '\n')
								_pos++;
						} else {
							return _text[_pos];
						}
					}
					return '\0';
				}

				private static bool IsWordChar(char c) {
					// '\0' is excluded because Peek returns it for the end of the text.
					return c != '\0' && !char.IsWhiteSpace(c) && "{}[]():,\"".IndexOf(c) < 0;
				}

				private FormatException Error(string expected) {
					var line = 1;
					// The line is 1 plus the newlines before the current position.
					for (var i = 0; i < _pos && i < _text.Length; i++)
						if (_text[i] == '\n') line++;
					return new FormatException("Eson: expected " + expected + " at line " + line);
				}
			}
		}
	}
}
