/*
 * Decides whether an attribute is an end date by reading the modifier type name stored under the
 * attribute token in the current user's profile. It creates that type with the profile node and
 * checks for EndDateMetaToHuman.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ElviRa.Profile;
using ElviRa.Web.AttributeModifications;

namespace ElviRa.Web.ConfigFilters
{
    public class EndDateChecker : IEndDateChecker
    {
        public bool IsEndDate(string attributeToken)
        {
            var modifierNode = Global.CurrentUserProfile["AttributeModifications"][Helper.CleanStringToAsciiAlphNum(attributeToken)]["Modifier"];
            
            // A missing modifier name, or a name that no type matches, means the attribute is not
            // an end date.
            if (modifierNode.Value == null)
                return false;

            var type = System.Type.GetType(modifierNode.Value);
            if (type == null)
                return false;
            
            var modifier = Activator.CreateInstance(type, new object[] {modifierNode});
            return modifier is EndDateMetaToHuman;
        }
    }
}
