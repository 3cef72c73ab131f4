/*
 * Serializable board cycle range holding start and end tokens plus a threshold; it counts as
 * specified only when neither token is the literal "NULL".
 */
using System;

namespace ElviRa.Web.Gadgets.StoryBoard {
    [Serializable]
    public class CycleRange : ICycleRange {
        public string Start { get; set; }
        public string End { get; set; }
        public int Threshold { get; set; }

        public bool IsSpecified {
            get {
                return Start != "NULL" && End != "NULL";
            }
        }

        public CycleRange() { }

        public CycleRange(string startToken, string endToken, int threshold) {
            Start = startToken;
            End = endToken;
            Threshold = threshold;
        }
    }
}
