/*
 * Returns a nullable visibility for a nullable scope id, so both the input and the answer can be
 * absent.
 */
using System;

namespace ElviRa.Web.Visibility
{
    public interface IVisiblityCallback
    {
        Boolean? GetVisibilityFor(Int32? scopeID);
    }
}
