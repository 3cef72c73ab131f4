/*
 * Collects errors as a plain string, as an ArrayList, or tied to an Oid, and reports through
 * HasErrors.
 */
using System.Collections;

namespace ElviRa.Web.Controls;

public interface IErrorWindow
{
    bool HasErrors { get; }

    void Log(string error);

    void Log(ArrayList errors);

    void Log(Oid oid, string error);
}
