/*
 * Base class for minibar widgets. Render requires a context asset that has a value for every
 * attribute named by the GoalStart, GoalProgress, GoalEnd, AmountDone and AmountToDo settings, and
 * stores that asset in Asset. It then writes a placeholder when an optional Predicate setting
 * evaluates false; otherwise it renders the control the subclass builds in CreateControl.
 */
using System;
using System.Linq;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;

namespace ElviRa.Web
{
    /// <summary>
    /// Represents a field/widget in the minibar.
    /// </summary>
    public abstract class MinibarField : Widget
    {
        protected Asset Asset { get; set; }
        public abstract IRenderable CreateControl();

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            if(ContextAsset != null)
            {
                // Throws instead of rendering when the asset returns null for any configured
                // attribute.
                if (!CheckAllParameters(ContextAsset))
                    throw new Exception("MinibarField ContextAsset does not contain all the needed attributes to display image.");
                Asset = ContextAsset;
            }
            else
            {
              throw new Exception("MinibarField created without a ContextAsset."); 
            }

            if (Asset == null)
                return;

            string predicateText = this.Config["Predicate"].Value;

            if (predicateText != null)
            {
                Predicate testPredicate = Predicate.CreatePredicateByName(predicateText);
                var args = new PredicateArguments
                               {
                                   Source = this,
                                   Asset = ContextAsset
                               };

                if (!testPredicate.Evaluate(args))
                {
                    // A non-breaking space stands in for the control when the predicate fails.
                    writer.Write("&nbsp;");
                    return;
                }
            }
            CreateControl().Render(writer);
        }

        protected AttributeSelection AttributeSelection
        {
            get
            {
                // A new selection is built on every read from the five settings; unset settings
                // are skipped.
                var selection = new AttributeSelection();
                AddDefinition("GoalStart", selection);
                AddDefinition("GoalProgress", selection);
                AddDefinition("GoalEnd", selection);
                AddDefinition("AmountDone", selection);
                AddDefinition("AmountToDo", selection);
                return selection;
            }
        }

        protected void AddDefinition(string t, AttributeSelection sel)
        {
            if (Config[t].Value == null)
                return;
            var ad = GetAttributeDefinition(Config[t].Value);
            if (ad != null)
                sel.Add(ad);
        }

        protected IAttributeDefinition GetAttributeDefinition(string token)
        {
            // Tokens starting with '$' yield null and are left out of the selection. The token
            // must be non-empty, since its first character is read.
            if (token[0] == '$')
            {
                return null;
            }
            return Meta.GetAttributeDefinition(token);
        }

        protected bool CheckAllParameters(Asset a)
        {
            // All returns true for an empty selection, so a field with none of the five settings
            // passes.
            return AttributeSelection.All(attrDef => a.GetAttribute(attrDef) != null);
        }
    }
}
