/*
 * One printable card: asset type, identifier, rendered column cells, and row, page and last-card
 * break flags.
 */
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.DomainServices.PrintCard
{
    public class PrintCard
    {
        public string AssetType;
        public bool RowBreak {get; set;}
        public bool LastCard {get; set;}
        public bool PageBreak;
        public List<IRenderable> AssignedAttributes = new List<IRenderable>();
        public string Oid;
    }
}
