/*
 * Applies write rules for one attribute, using settings stored in the current user's profile.
 * ApplyWriteRules cleans the attribute token down to ASCII letters and digits and looks it up
 * under AttributeModifications. If that node has a value, ApplySingleWriteRule loads the type
 * named by its Modifier child, creates that type with the Modifier profile as the constructor
 * argument, and lets it write the value.
 */
using System;
using ElviRa.Meta;
using ElviRa.Profile;
using static ElviRa.Services;

namespace ElviRa.Web.Gadgets
{
    class ImportAttributeModifier : IAttributeModifier
    {
        public void ApplyWriteRules(Asset a, IAttributeDefinition d, object v)
        {
            IProfile attrToken = Global.CurrentUserProfile["AttributeModifications"][Helper.CleanStringToAsciiAlphNum(d.Token)];

            // A null value means no rule is set for this attribute, and the write gets no
            // modifier.
            if (attrToken.Value != null)
            {
                ApplySingleWriteRule(a, d, v, attrToken);
            }
        }

        private static void ApplySingleWriteRule(Asset a, IAttributeDefinition d, object v, IProfile p)
        {
            IProfile modifier = p["Modifier"];
            Type modViewType = Type.GetType(modifier.Value);
            // Type.GetType returns null for a name it cannot resolve. That case and a type that
            // does not implement IAttributeMod both end in an InvalidOperationException that names
            // the type.
            if (modViewType == null || !typeof(IAttributeMod).IsAssignableFrom(modViewType))
            {
                throw new InvalidOperationException("Attribute modifier type does not implement IAttributeMod: " + modifier.Value);
            }
            // The modifier type needs a public constructor that takes the single profile argument,
            // or Activator.CreateInstance throws.
            object modViewInstance = Activator.CreateInstance(modViewType, new[] { modifier });

            IAttributeMod attrModInterface = (IAttributeMod)modViewInstance;
            attrModInterface.Write(a, d, v);
        }

    }
}
