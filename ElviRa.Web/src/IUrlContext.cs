/*
 * Exposes the base application URL as a Uri.
 */
using System;

namespace ElviRa.Web;

public interface IUrlContext
{
    Uri BaseApplicationUrl { get; }
}
