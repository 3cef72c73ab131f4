/*
 * Stores JSON strings keyed by type and instance, either globally or per member id. Each scope can
 * retrieve one value, retrieve all of a type as key-value pairs, store a value, or delete one.
 */
using System.Collections.Generic;

namespace ElviRa.Web;

public interface IConfigTable
{
    string RetrieveGlobal(string type, string instance);
    IEnumerable<KeyValuePair<string, string>> RetrieveGlobal(string type);
    string RetrievePersonal(int member, string type, string instance);
    IEnumerable<KeyValuePair<string, string>> RetrievePersonal(int member, string type);

    void StoreGlobal(string type, string instance, string json);
    void StorePersonal(int member, string type, string instance, string json);

    void DeleteGlobal(string type, string instance);
    void DeletePersonal(int member, string type, string instance);
}
