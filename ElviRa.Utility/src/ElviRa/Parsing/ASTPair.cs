namespace ElviRa.Parsing {
    public class ASTPair {
        public AST root; // current root of tree
        public AST child; // current child to which siblings are added

        /// <summary>Make sure that child is the last sibling </summary>
        public void advanceChildToEnd() {
            // Moves to the last sibling so new siblings attach after it; a null child is left as
            // is.
            if(child != null)
                while(child.NextSibling != null)
                    child = child.NextSibling;
        }
    }
}
