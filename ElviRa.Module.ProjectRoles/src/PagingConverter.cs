/*
 * Lets Web API build a PagingList from query text: the text is split on ';' and each part is
 * parsed as a Paging. For example, "10;x,3" gives Size 10, Start 0, followed by the default Size
 * 50, Start 0.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ElviRa.Module.ProjectRoles
{
    class PagingConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var list= new PagingList();

            if (value is string)
            {
                var elements = (value as string).Split(';');
                foreach(var element in elements)
                {
                    Paging paging;
                    // A bad part still adds a default entry, so each window keeps its position,
                    // which matters because the controller reads windows by index.
                    if (Paging.TryParse(element, out paging))
                        list.Add(paging);
                    else
                        list.Add(new Paging(ProjectRolesConstants.DefaultSize));
                }
                return list;
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
