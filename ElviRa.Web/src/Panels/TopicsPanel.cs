/*
 * Defines a panel kind that passes its perspective to the base and returns fixed name and type
 * strings.
 */
using System;
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels
{
   public class TopicsPanel: PanelType
   {
        public TopicsPanel(Perspective perspective) : base(perspective)
        {
        }

        public override string Name => "Topics";
        public override string Type => "topics";
   }
}
