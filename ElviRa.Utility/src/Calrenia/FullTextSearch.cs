using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Calrenia {
    /// <summary>
    /// Turns a user's search text into a SQL Server full-text (CONTAINS) search condition.
    /// Words and "quoted phrases" become quoted terms; words next to each other are joined with
    /// AND. Operators: AND or &amp;, OR or |, NOT or ! or a leading -, NEAR or ~, and parentheses.
    /// Example: <c>apple -pie or tart*</c> gives <c>"apple" AND NOT "pie" OR "tart*"</c>.
    /// A dangling operator is dropped, and so is a term with no letter or digit. CONTAINS allows
    /// NOT only after AND, so a negated part with no positive partner is dropped too; input with
    /// nothing searchable left gives an empty NormalForm.
    /// </summary>
    public class FullTextSearch {
        enum Kind { Term, Phrase, And, Or, Not, Near, Open, Close }

        class Tok {
            public Kind Kind;
            public string Text;
        }

        class Node {
            public Kind Op;     // Term, And, Or, Not or Near
            public Node Left, Right;
            public string Text; // a Term's quoted form
        }

        readonly FullTextSearchOptions _options;
        readonly List<Tok> _tokens;
        int _pos;

        /// <exception cref="FormatException">Unbalanced parentheses or quotes, or a misplaced
        /// NEAR, when the matching Throw option is set.</exception>
        public FullTextSearch(string query, FullTextSearchOptions options) {
            _options = options;
            _tokens = Tokenize(query ?? string.Empty);
            NormalForm = Render(ParseOr()) ?? string.Empty;
        }

        public string NormalForm { get; }

        bool Has(FullTextSearchOptions option) {
            return (_options & option) == option;
        }

        List<Tok> Tokenize(string s) {
            var tokens = new List<Tok>();
            int i = 0, depth = 0;
            while (i < s.Length) {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                Kind kind;
                switch (c) {
                    case '(': kind = Kind.Open; depth++; break;
                    case ')':
                        // A ')' that closes nothing is dropped; a missing one is implied at the end.
                        if (depth == 0) {
                            UnbalancedParens();
                            i++;
                            continue;
                        }
                        kind = Kind.Close; depth--; break;
                    case '&': kind = Kind.And; break;
                    case '|': kind = Kind.Or; break;
                    case '~': kind = Kind.Near; break;
                    case '!': case '-': kind = Kind.Not; break;
                    case '"': {
                        int end = s.IndexOf('"', i + 1);
                        if (end < 0) {
                            if (Has(FullTextSearchOptions.ThrowOnUnbalancedQuotes))
                                throw new FormatException("Unbalanced quotes in search text");
                            end = s.Length;
                        }
                        tokens.Add(new Tok { Kind = Kind.Phrase, Text = s.Substring(i + 1, end - i - 1) });
                        i = end + 1;
                        continue;
                    }
                    default: {
                        // A word runs to white space or a character that stands for itself;
                        // '!' and '-' inside a word are part of it (e-mail).
                        int start = i;
                        while (i < s.Length && !char.IsWhiteSpace(s[i]) && "\"()&|~".IndexOf(s[i]) < 0)
                            i++;
                        string word = s.Substring(start, i - start);
                        switch (word.ToUpperInvariant()) {
                            case "AND": kind = Kind.And; break;
                            case "OR": kind = Kind.Or; break;
                            case "NOT": kind = Kind.Not; break;
                            case "NEAR": kind = Kind.Near; break;
                            default: kind = Kind.Term; break;
                        }
                        tokens.Add(new Tok { Kind = kind, Text = word });
                        continue;
                    }
                }
                tokens.Add(new Tok { Kind = kind });
                i++;
            }
            if (depth != 0)
                UnbalancedParens();
            return tokens;
        }

        void UnbalancedParens() {
            if (Has(FullTextSearchOptions.ThrowOnUnbalancedParens))
                throw new FormatException("Unbalanced parentheses in search text");
        }

        bool Peek(Kind kind) {
            return _pos < _tokens.Count && _tokens[_pos].Kind == kind;
        }

        Node ParseOr() {
            Node left = ParseAnd();
            while (Peek(Kind.Or)) {
                _pos++;
                left = Combine(Kind.Or, left, ParseAnd());
            }
            return left;
        }

        Node ParseAnd() {
            Node left = ParseNear();
            while (true) {
                if (Peek(Kind.And))
                    _pos++;
                else if (!(Peek(Kind.Term) || Peek(Kind.Phrase) || Peek(Kind.Not) || Peek(Kind.Open)))
                    return left;
                left = Combine(Kind.And, left, ParseNear());
            }
        }

        /// <summary>
        /// CONTAINS takes NEAR only between two terms or phrases; anywhere else it counts as AND.
        /// </summary>
        Node ParseNear() {
            Node left = ParsePrimary();
            while (Peek(Kind.Near)) {
                _pos++;
                Node right = ParsePrimary();
                if (left != null && right != null && left.Op == Kind.Term && right.Op == Kind.Term) {
                    left = new Node { Op = Kind.Near, Left = left, Right = right };
                } else {
                    InvalidNear();
                    left = Combine(Kind.And, left, right);
                }
            }
            return left;
        }

        /// <summary>
        /// Returns null at the end, at a ')', or when the operand holds nothing searchable.
        /// </summary>
        Node ParsePrimary() {
            while (_pos < _tokens.Count && !Peek(Kind.Close)) {
                Tok t = _tokens[_pos++];
                switch (t.Kind) {
                    case Kind.Term:
                    case Kind.Phrase:
                        return TermNode(t);
                    case Kind.Not:
                        Node negated = ParsePrimary();
                        if (negated == null) return null;
                        return negated.Op == Kind.Not ? negated.Left : new Node { Op = Kind.Not, Left = negated };
                    case Kind.Open:
                        Node inner = ParseOr();
                        if (Peek(Kind.Close))
                            _pos++;
                        return inner;
                    case Kind.Near:
                        InvalidNear();
                        break;
                    // A dangling AND or OR is skipped.
                }
            }
            return null;
        }

        void InvalidNear() {
            if (Has(FullTextSearchOptions.ThrowOnInvalidNearUse))
                throw new FormatException("NEAR must stand between two terms in search text");
        }

        static Node Combine(Kind op, Node left, Node right) {
            if (left == null) return right;
            if (right == null) return left;
            return new Node { Op = op, Left = left, Right = right };
        }

        static readonly Regex WhiteSpace = new Regex(@"\s+");

        /// <summary>
        /// A trailing '*' declares a prefix stem, kept only with StemTerms (StemPhrases for a
        /// phrase). With TrimPrefixTerms (TrimPrefixPhrases) a leading '*' is removed and taken as
        /// that declaration instead, since CONTAINS cannot match word endings: *ple gives "ple*".
        /// </summary>
        Node TermNode(Tok t) {
            bool phrase = t.Kind == Kind.Phrase;
            bool stem = Has(phrase ? FullTextSearchOptions.StemPhrases : FullTextSearchOptions.StemTerms);
            bool trim = Has(phrase ? FullTextSearchOptions.TrimPrefixPhrases : FullTextSearchOptions.TrimPrefixTerms);
            string text = WhiteSpace.Replace(t.Text, " ").Trim();
            bool prefix = false;
            if (trim && text.StartsWith("*")) {
                text = text.TrimStart('*', ' ');
                prefix = true;
            }
            if (text.EndsWith("*")) {
                text = text.TrimEnd('*', ' ');
                prefix = true;
            }
            if (!text.Any(char.IsLetterOrDigit))
                return null;
            return new Node { Op = Kind.Term, Text = "\"" + text + (prefix && stem ? "*" : "") + "\"" };
        }

        static string Render(Node n) {
            if (n == null) return null;
            switch (n.Op) {
                case Kind.Term:
                    return n.Text;
                case Kind.Near:
                    return n.Left.Text + " NEAR " + n.Right.Text;
                case Kind.Or:
                    // A negated side cannot stand under OR and is left out.
                    string left = n.Left.Op == Kind.Not ? null : Render(n.Left);
                    string right = n.Right.Op == Kind.Not ? null : Render(n.Right);
                    return left == null ? right : right == null ? left : left + " OR " + right;
                case Kind.And:
                    var positives = new List<Node>();
                    var negatives = new List<Node>();
                    Flatten(n, positives, negatives);
                    var parts = positives.Select(p => Group(p, Render(p))).Where(p => p != null).ToList();
                    if (parts.Count == 0) return null;
                    foreach (Node neg in negatives) {
                        string s = Render(neg);
                        if (s != null)
                            parts.Add("NOT " + (neg.Op == Kind.Term || neg.Op == Kind.Near ? s : "(" + s + ")"));
                    }
                    return string.Join(" AND ", parts);
                default:
                    // A lone NOT: CONTAINS has no way to say "everything but".
                    return null;
            }
        }

        static string Group(Node n, string rendered) {
            return rendered != null && n.Op == Kind.Or ? "(" + rendered + ")" : rendered;
        }

        /// <summary>
        /// Collects an AND chain's sides, so negated ones can be moved behind the others:
        /// "-a b" gives "b" AND NOT "a".
        /// </summary>
        static void Flatten(Node n, List<Node> positives, List<Node> negatives) {
            if (n.Op == Kind.And) {
                Flatten(n.Left, positives, negatives);
                Flatten(n.Right, positives, negatives);
            } else if (n.Op == Kind.Not) {
                negatives.Add(n.Left);
            } else {
                positives.Add(n);
            }
        }
    }
}
