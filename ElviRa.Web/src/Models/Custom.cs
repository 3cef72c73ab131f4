/*
 * Plain holder for one named attribute: its token, name, display name, string value and
 * AttributeType.
 */
using System;
using System.Web;

namespace ElviRa.Web.Models
{
    public class Custom
    {
        public string Token { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Value { get; set; }
        public AttributeType Type { get; set; }
    }
}
