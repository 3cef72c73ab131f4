/*
 * Evaluates true when the source gadget is exactly a DetailGadget and its Mode matches the
 * configured ModeType. ModeTypeTest chooses "=" or "!=", and any other or missing test counts as
 * "=". With no ModeType configured, the result is false.
 */
using System;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.Predicates
{
        public class ViewDetailGadgetPredicate : Predicate
    {
        private DetailGadget.ModeType _modeType;

        private DetailGadget.ModeType ModeType
        {
            get
            {
                // Parsed case-sensitively on each access; _modeType only keeps the last result. If
                // ModeType is unset, the enum default is returned, though Evaluate never reaches
                // that case.
                if (HasModeType)
                    _modeType = (DetailGadget.ModeType)Enum.Parse(typeof (DetailGadget.ModeType),
                                                                  Config["ModeType"].Value);
                return _modeType;
            }
        }

        private string ModeTypeTest
        {
            get
            {
                // A null setting becomes an empty string so the switch below falls to its default.
                string modetest = Config["ModeTypeTest"].Value;
                if (modetest == null)
                {
                    return "";
                }
                return modetest;
            }
        }

        private bool HasModeType
        {
            get { return Config["ModeType"].Value != null; }
        }

        public override bool Evaluate(PredicateArguments args)
        {
            if (args.SourceGadget == null)
            {
                return false;
            }

            // An exact type test, so subclasses of DetailGadget do not match.
            if (args.SourceGadget.GetType() != typeof(DetailGadget))
            {
                return false;
            }
               
            var gadget = (DetailGadget)args.SourceGadget;

            if (HasModeType)
            {
                switch (ModeTypeTest)
                {
                    case "=":
                        {
                            return gadget.Mode == ModeType;
                        }
                    case "!=":
                        {
                            return gadget.Mode != ModeType;
                        }
                    // Unknown operators fall back to equality, the same as "=".
                    default:
                        {
                            return gadget.Mode == ModeType;
                        }
                }
            }

            return false;
        }
        public override bool Evaluate()
        {
            // With no gadget to inspect, the answer is false.
            return false;
        }
    }
}
