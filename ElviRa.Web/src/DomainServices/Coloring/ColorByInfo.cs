/*
 * Holds a display colouring: a CSS class, a tooltip and a name, compared by value. Two instances
 * are equal only when they have the same runtime type and all three strings match. The hash code
 * mixes the same three strings, so equal instances hash alike. The shared Null instance stands in
 * for "no colouring" and has empty strings rather than nulls.
 */
using System;

namespace ElviRa.Web.DomainServices.Coloring
{
    public class ColorByInfo
    {
        public static readonly ColorByInfo Null = new NullColorByInfo();

        public ColorByInfo()
        {
        }

        public ColorByInfo(string name, string cssClass, string toolTip = null)
        {
            this.Name = name;
            this.CssClass = cssClass;
            this.ToolTip = toolTip;
        }

        public string CssClass { get; set; }
        
        public string ToolTip { get; set;  }
        
        public string Name { get; set; }

        /// <summary>
        /// Compares the strings ordinally and treats two nulls as equal. It assumes other is not
        /// null; the public Equals checks that before calling it.
        /// </summary>
        protected bool Equals(ColorByInfo other)
        {
            return string.Equals(this.CssClass, other.CssClass) && string.Equals(this.ToolTip, other.ToolTip) && string.Equals(this.Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Because the runtime types must match, Null is never equal to new ColorByInfo("", "",
            // ""), even though all three strings match.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((ColorByInfo)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies the running hash by 397 and XORs in the next string's hash,
                // with a null string counting as 0. The unchecked block lets the multiplication
                // wrap around instead of throwing on overflow.
                var hashCode = (this.CssClass != null ? this.CssClass.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.ToolTip != null ? this.ToolTip.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Name != null ? this.Name.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// A private subclass, so the type check in Equals keeps Null apart from any ordinary
        /// instance.
        /// </summary>
        private class NullColorByInfo : ColorByInfo
        {
            public NullColorByInfo()
            {
                this.CssClass = string.Empty;
                this.ToolTip = string.Empty;
                this.Name = string.Empty;
            }
        }
    }
}
