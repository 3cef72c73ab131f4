/*
 * Print cards together with the names of assignable attributes, both starting as empty lists.
 */
using System.Collections.Generic;
using ElviRa.Web.DomainServices.PrintCard;

namespace ElviRa.Web.Models.PrintCard
{
    public class PrintCardViewModel
    {
        public List<string> AssignableAttributes = new List<string>();
        public IList<DomainServices.PrintCard.PrintCard> PrintCards = new List<DomainServices.PrintCard.PrintCard>();
    }
}
