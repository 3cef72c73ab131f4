/*
 * Ordered Paging windows built from text by PagingConverter; the by-member controller reads index
 * 0 and index 1.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ElviRa.Module.ProjectRoles
{
    [TypeConverter(typeof(PagingConverter))]
    public class PagingList : List<Paging>
    {
    }
}
