/*
 * Base workitem entity: AddOwner sets the Owners attribute, and Inactivate executes the Inactivate
 * operation.
 */
using ElviRa.Model;

namespace ElviRa.Agile
{
    public class Workitem : Entity
    {
        public void AddOwner(Member member)
        {
            SetAttributeValue("Owners", member);
        }
        
        public void Inactivate()
        {
            Execute("Inactivate");
        }
    }
}
