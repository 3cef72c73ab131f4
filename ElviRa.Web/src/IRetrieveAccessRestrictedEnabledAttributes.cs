/*
 * Returns the attributes with restricted access enabled, as strings.
 */
using System.Collections.Generic;

namespace ElviRa.Web;

public interface IRetrieveAccessRestrictedEnabledAttributes
{
    IEnumerable<string> Get();
}
