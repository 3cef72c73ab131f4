/*
 * Streams JSON text to a TextWriter through a state machine driven by the calls made on it. Each
 * value call checks that the current state allows a value, writes a comma and, when Formatted is
 * set, a line break and indentation, and then moves to the next state. Arrays and objects push the
 * state to resume after them onto a stack whose size is the indent depth. Write(object) dispatches
 * on runtime type and recurses into collections, dictionaries and, failing all else, an object's
 * readable properties. A writer holds exactly one top-level value; IsValid is true once that value
 * is complete, and Restart allows another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using ElviRa.Utility.Extensions;

namespace ElviRa.Utility {
    public class JsonWriter {
        /// <summary>
        /// Each state is a distinct bit, so a set of allowed states is a mask tested by InState.
        /// Started means a container is open and still empty; In means at least one member is
        /// written, and that decides whether a comma comes before the next member.
        /// </summary>
        [Flags]
        private enum State {
            Initial = 1,
            StartedArray = 2,
            InArray = 4,
            StartedObject = 8,
            InObject = 16,
            InProperty = 32,
            Final = 64
        }
        
        /// <summary>
        /// Only used to name the rejected call in the exception message.
        /// </summary>
        private enum Operation {
            StartScalar = 1,
            StartArray = 2,
            FinishArray = 4,
            StartObject = 8,
            FinishObject = 16,
            StartProperty = 32
        }

        private State _state = State.Initial;
        /// <summary>
        /// Holds, for each open array or object, the state to resume once it closes; its Count is
        /// the nesting depth used for indentation.
        /// </summary>
        private readonly Stack<State> _stack = new Stack<State>();

        /// <summary>
        /// A value may be written at the top level before anything else, inside an array in either
        /// state, or straight after a property name. Final is not in this set, so a second
        /// top-level value throws.
        /// </summary>
        private const State ValueFromStates = State.Initial | State.StartedArray | State.InArray | State.InProperty;
        protected TextWriter _output;
        public string IndentString = "\t";

        /// <summary>
        /// When set, each member starts on a new line indented by one IndentString per level, and a
        /// property name is followed by " : " instead of ":".
        /// </summary>
        public bool Formatted;
        /// <summary>
        /// When set, DateTime values are written as JavaScript new Date(...) expressions instead of
        /// quoted ISO strings.
        /// </summary>
        public bool ExtensionsOn;

        public JsonWriter(TextWriter output) {
            _output = output;
        }

        private bool InState(State states) {
            // True when the current single-bit state is one of the bits in states; for example,
            // InState(InArray | InObject) holds in InArray but not in StartedArray.
            return (states & _state) == _state;
        }

        private void ValidateOperation(Operation op, State validFromStates) {
            if (!InState(validFromStates)) {
                throw new InvalidOperationException("Invalid operation " + op.ToString()
                                                    + " in state " + _state.ToString());
            }
        }

        private void WriteSeparator() {
            if (InState(State.InArray | State.InObject))
                _output.Write(',');
        }

        private void WriteLineBeforeValue() {
            // A top-level value (Initial) gets no line break, and neither does a property value
            // (InProperty), which stays on the same line as its name.
            if (Formatted && InState(State.StartedArray | State.InArray | State.StartedObject | State.InObject)) {
                _output.WriteLine();
                Indent(Depth);
            }
        }

        private void WriteLineBeforeUnnest() {
            // Only the In states qualify, so an empty container closes on the line where it
            // opened, as [] or {}. The closing bracket is indented one level less than the
            // members.
            if (Formatted && InState(State.InArray | State.InObject)) {
                _output.WriteLine();
                Indent(Depth - 1);
            }
        }

        private void Indent(int depth) {
            for (var i = depth; i > 0; i--)
                _output.Write(IndentString);
        }

        private State NextState
        {
            get
            {
                // Gives the state that follows a complete value in the current one. A top-level
                // value finishes the document, and any value inside a container or after a
                // property name leaves that container in its In state; asking from Final throws.
                switch (_state)
                {
                    case State.Initial:
                        return State.Final;
                    case State.StartedArray:
                    case State.InArray:
                        return State.InArray;
                    case State.StartedObject:
                    case State.InObject:
                        return State.InObject;
                    case State.InProperty:
                        return State.InObject;
                    default:
                        throw new ArgumentOutOfRangeException("No next state from " + _state.ToString());
                }
            }
        }

        private void TransitionState() {
            _state = NextState;
        }

        private void NestState(State state) {
            // The resume state is computed before switching. So an array opened as a property
            // value pushes InObject, and after FinishArray the next property gets its comma.
            _stack.Push(NextState);
            _state = state;
        }

        private void PopState() {
            _state = _stack.Pop();
        }

        private int Depth {
            get { return _stack.Count; }
        }

        /// <summary>
        /// Overridable hook for emitting a property name; by default the name is written as an
        /// escaped, quoted JSON string.
        /// </summary>
        protected virtual void WritePropertyName(string name) {
            WriteString(name, _output);
        }

        private void StartScalar() {
            ValidateOperation(Operation.StartScalar, ValueFromStates);
            WriteSeparator();
            WriteLineBeforeValue();
            TransitionState();
        }

        public void StartArray() {
            ValidateOperation(Operation.StartArray, ValueFromStates);
            WriteSeparator();
            WriteLineBeforeValue();
            _output.Write('[');
            NestState(State.StartedArray);
        }

        public void FinishArray() {
            ValidateOperation(Operation.FinishArray, State.StartedArray | State.InArray);
            WriteLineBeforeUnnest();
            _output.Write(']');
            PopState();
        }

        public void StartObject() {
            ValidateOperation(Operation.StartObject, ValueFromStates);
            WriteSeparator();
            WriteLineBeforeValue();
            _output.Write('{');
            NestState(State.StartedObject);
        }

        public void FinishObject() {
            ValidateOperation(Operation.FinishObject, State.StartedObject | State.InObject);
            WriteLineBeforeUnnest();
            _output.Write('}');
            PopState();
        }

        /// <summary>
        /// Trace with Formatted on: StartObject writes '{', pushes Final and enters StartedObject
        /// at depth 1. StartProperty("a") writes a newline, one IndentString, "a" and " : ".
        /// Write(1) writes 1 with no comma and moves to InObject. FinishObject writes a newline,
        /// '}' and pops to Final.
        /// </summary>
        public void StartProperty(string name) {
            ValidateOperation(Operation.StartProperty, State.StartedObject | State.InObject);

            if (name == null)
                throw new ArgumentNullException("name", "Property cannot have null name");

            WriteSeparator();
            WriteLineBeforeValue();
            WritePropertyName(name);
            _output.Write(Formatted ? " : " : ":");
            // The state is set directly rather than nested: the next scalar moves it back to
            // InObject through NextState, while a container value nests from InProperty and
            // resumes in InObject.
            _state = State.InProperty;
        }

        public bool IsValid {
            get { return _state == State.Final; }
        }

        /// <summary>
        /// Only allowed before or after a complete top-level value, when the stack is empty; text
        /// already written to the output is left as it is.
        /// </summary>
        public void Restart() {
            if (!InState(State.Initial | State.Final))
                throw new InvalidOperationException("Invalid operation Restart in state " + _state.ToString());

            _state = State.Initial;
        }

        public void WriteNull() {
            StartScalar();
            _output.Write("null");
        }

        public void WriteNull(string name) {
            StartProperty(name);
            WriteNull();
        }

        public void Write(bool value) {
            StartScalar();
            _output.Write(value ? "true" : "false");
        }

        public void Write(string name, bool value) {
            StartProperty(name);
            Write(value);
        }

        public void Write(byte value) {
            StartScalar();
            _output.Write(value.ToString(CultureInfo.InvariantCulture));
        }

        public void Write(string name, byte value) {
            StartProperty(name);
            Write(value);
        }

        public void Write(int value) {
            StartScalar();
            _output.Write(value.ToString(CultureInfo.InvariantCulture));
        }

        public void Write(string name, int value) {
            StartProperty(name);
            Write(value);
        }

        public void Write(long value) {
            StartScalar();
            _output.Write(value.ToString(CultureInfo.InvariantCulture));
        }

        public void Write(string name, long value) {
            StartProperty(name);
            Write(value);
        }

        /// <summary>
        /// Numbers are formatted with the invariant culture, so the decimal separator is a period
        /// whatever the thread culture.
        /// </summary>
        public void Write(float value) {
            StartScalar();
            _output.Write(value.ToString(CultureInfo.InvariantCulture));
        }

        public void Write(string name, float value) {
            StartProperty(name);
            Write(value);
        }

        public void Write(double value) {
            StartScalar();
            _output.Write(value.ToString(CultureInfo.InvariantCulture));
        }

        public void Write(string name, double value) {
            StartProperty(name);
            Write(value);
        }

        public void Write(string value) {
            StartScalar();
            WriteString(value, _output);
        }

        public void Write(string name, string value) {
            StartProperty(name);
            Write(value);
        }

        /// <summary>
        /// Always emits a pair of quotes, so a null value is written as an empty string "" and not
        /// as the JSON literal null.
        /// </summary>
        private static void WriteString(string value, TextWriter output) {
            output.Write('"');

            if (value != null) {
                foreach (char c in value)
                {
                    switch (c)
                    {
                        case '\\':
                            output.Write(@"\\");
                            break;
                        case '"':
                            output.Write(@"\""");
                            break;
                        case '\b':
                            output.Write(@"\b");
                            break;
                        case '\f':
                            output.Write(@"\f");
                            break;
                        case '\n':
                            output.Write(@"\n");
                            break;
                        case '\r':
                            output.Write(@"\r");
                            break;
                        case '\t':
                            output.Write(@"\t");
                            break;
                        case '<':
                        case '>':
                        case '/':
                            output.Write(@"\u");
                            output.Write(((int) c).ToString("X4"));
                            break;
                        default:
                            if (c < 0x20 || (c > 0x7f && output.Encoding.IsSingleByte))
                            {
                                output.Write(@"\u");
                                output.Write(((int) c).ToString("X4"));
                            }
                            else
                            {
                                output.Write(c);
                            }
                            break;
                    }
                }
            }

            output.Write('"');
        }


        public void Write(Regex value) {
            StartScalar();
            WriteRegex(value, _output);
        }

        public void Write(string name, Regex value) {
            StartProperty(name);
            Write(value);
        }

        /// <summary>
        /// Writes the pattern between slashes and puts a backslash before each '/' not already
        /// escaped. escaped is true only right after an unpaired backslash, so a/b becomes /a\/b/,
        /// a\/b stays /a\/b/, and a\\/b becomes /a\\\/b/.
        /// </summary>
        private static void WriteRegex(Regex value, TextWriter output) {
            output.Write("/");
            if (value != null) {
                var escaped = false;
                foreach (char c in value.ToString()) {
                    if (c == '/' && !escaped)
                        output.Write('\\');
                    output.Write(c);
                    escaped = c == '\\' && !escaped;
                }
            }
            output.Write("/");
        }

        public void Write(DateTime value) {
            StartScalar();
            WriteDateTime(value, _output, ExtensionsOn);
        }

        public void Write(string name, DateTime value) {
            StartProperty(name);
            Write(value);
        }

        private static void WriteDateTime(DateTime value, TextWriter output, bool jsonx) {
            if (jsonx) {
                WriteDateTimeAsJsDate(value, output);
            }
            else {
                WriteDateTimeAsIsoString(value, output);
            }
        }

        private static void WriteDateTimeAsIsoString(DateTime value, TextWriter output) {
            output.Write('"');
            // A Local or Unspecified value at exactly midnight is written as a date only; a UTC
            // value keeps its time, so the Z below follows a full date-time.
            output.Write(value.TimeOfDay == TimeSpan.Zero && value.Kind != DateTimeKind.Utc ? value.ToIsoDateString() : value.ToIsoString());
            if (value.Kind == DateTimeKind.Utc)
                output.Write("Z");
            output.Write('"');
        }

        /// <summary>
        /// Builds the seven-argument JavaScript Date call from the stored fields without looking at
        /// Kind. Month is lowered by one because JavaScript months count from zero, so March is
        /// written as 2.
        /// </summary>
        private static void WriteDateTimeAsJsDate(DateTime value, TextWriter output) {
            output.Write("new Date(");
            output.Write(value.Year);
            output.Write(',');
            output.Write(value.Month - 1);
            output.Write(',');
            output.Write(value.Day);
            output.Write(',');
            output.Write(value.Hour);
            output.Write(',');
            output.Write(value.Minute);
            output.Write(',');
            output.Write(value.Second);
            output.Write(',');
            output.Write(value.Millisecond);
            output.Write(")");
        }

        /// <summary>
        /// A non-null value writes itself by calling back into this writer, so its calls pass the
        /// same state checks as any other.
        /// </summary>
        public void Write(IJsonSerializable value) {
            if (value == null) {
                WriteNull();
            }
            else {
                value.Serialize(this);
            }
        }

        public void Write(string name, IJsonSerializable value) {
            StartProperty(name);
            Write(value);
        }

        /// <summary>
        /// Each element goes through Write(object), so nested collections, dictionaries and objects
        /// are written recursively.
        /// </summary>
        public void Write(IEnumerable array) {
            if (array == null) {
                WriteNull();
            }
            else {
                StartArray();
                foreach (object element in array) {
                    Write(element);
                }
                FinishArray();
            }
        }

        public void Write(string name, IEnumerable value) {
            StartProperty(name);
            Write(value);
        }

        public void Write(IDictionary dictionary) {
            if (dictionary == null) {
                WriteNull();
            }
            else {
                StartObject();
                foreach (DictionaryEntry e in dictionary) {
                    // Keys are cast to string, so a non-string key throws InvalidCastException
                    // after '{' and any earlier members have already been written.
                    Write((string) e.Key, e.Value);
                }
                FinishObject();
            }
        }

        public void Write(string name, IDictionary value) {
            StartProperty(name);
            Write(value);
        }

        public void Write<T>(IDictionary<string, T> dictionary) {
            if (dictionary == null) {
                WriteNull();
            }
            else {
                StartObject();
                foreach (KeyValuePair<string, T> e in dictionary) {
                    // T is unconstrained, so this call binds to Write(string, object) at compile
                    // time and each value is dispatched on its runtime type.
                    Write(e.Key, e.Value);
                }
                FinishObject();
            }
        }

        public void Write<T>(string name, IDictionary<string, T> value) {
            StartProperty(name);
            Write(value);
        }

        /// <summary>
        /// The order of checks matters. string is tested before IEnumerable so it is not written as
        /// an array of chars, and IJsonSerializable and IDictionary come before IEnumerable so they
        /// are not written as arrays. Enums are written as their ToString text, in quotes.
        /// </summary>
        public void Write(object o) {
            if (o == null) {
                WriteNull();
            }
            else if (o is bool) {
                Write((bool) o);
            }
            else if (o is string) {
                Write((string) o);
            }
            else if (o is int) {
                Write((int) o);
            }
            else if (o is byte) {
                Write((byte) o);
            }
            else if (o is long) {
                Write((long) o);
            }
            else if (o is float) {
                Write((float) o);
            }
            else if (o is double) {
                Write((double) o);
            }
            else if (o is Enum) {
                Write(o.ToString());
            }
            else if (o is DateTime) {
                Write((DateTime) o);
            }
            else if (o is IJsonSerializable) {
                Write((IJsonSerializable) o);
            }
            else if (o is IDictionary) {
                Write((IDictionary) o);
            }
            else if (o is IEnumerable) {
                Write((IEnumerable) o);
            }
            else if (o is Regex) {
                Write((Regex) o);
            }
            else {
                // Any type not matched above becomes a JSON object of its public, readable,
                // non-indexed properties, with each value written through Write(object).
                Write(PropertiesOf(o));
            }
        }

        static IDictionary PropertiesOf(object o) {
            IDictionary values = new Dictionary<string,object>();
            // Indexed properties are skipped, since GetValue with no index arguments throws
            // for them.
            var properties = o.GetType().GetProperties().Where(propertyInfo => propertyInfo.CanRead && propertyInfo.GetIndexParameters().Length == 0);

            foreach (PropertyInfo propertyInfo in properties) {
                string name = propertyInfo.Name;
                // A getter that throws surfaces here as TargetInvocationException, before
                // StartObject has written anything for this object.
                object val = propertyInfo.GetValue(o, null);
                values.Add(name, val);
            }
            return values;
        }

        public void Write(string name, object value) {
            StartProperty(name);
            Write(value);
        }


    }
}
