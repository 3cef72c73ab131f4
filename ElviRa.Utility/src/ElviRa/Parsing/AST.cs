/*
 * Syntax tree whose nodes hold a token type and text plus two links, down to the first child and
 * right to the next sibling, so a node's children form a singly linked chain. Trees are built with
 * addChild or by setting the links directly. ToString names a node's type through one token-name
 * table shared by all nodes.
 */
using System.Text;

namespace ElviRa.Parsing {
    /// <summary> Abstract Syntax Tree
    /// 
    /// </summary>
    public class AST {
        protected internal AST down;
        protected internal AST right;
        int ttype;
        string text;
        public string Match;

        public AST(int t, string txt)
            : base() {
            Type = t;
            Text = txt;
        }
        public AST(Token tok)
            : this(tok.Type, tok.Text) {
        }

        /// <summary>
        /// Appends node after the last existing child by walking the sibling chain. A null node is
        /// ignored, and any siblings already linked to node are attached with it.
        /// </summary>
        public void addChild(AST node) {
            if(node == null) return;
            AST t = down;
            if(t != null) {
                while(t.right != null) {
                    t = t.right;
                }
                t.right = node;
            }
            else {
                down = node;
            }
        }

        public AST FirstChild {
            get {
                return down;
            }

        }

        public AST NextSibling {
            get {
                return right;
            }

        }

        public string Text {
            get {
                return text;
            }

            set {
                text = value;
            }

        }

        public int Type {
            get {
                return ttype;
            }

            set {
                ttype = value;
            }

        }

        public void setFirstChild(AST c) {
            down = c;
        }

        public void setNextSibling(AST n) {
            right = n;
        }

        public static void setVerboseStringConversion(string[] names) {
            tokenNames = names;
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            // Type indexes the shared table, so once names are set, every rendered node's type
            // must fall inside it.
            if(tokenNames != null)
                sb.Append(tokenNames[Type]);
            else
                sb.Append(Type);
            sb.Append(": ").Append(Text);
            return sb.ToString();
        }

        static string[] tokenNames;
    }
}
