// Stand-in for the serializer library's type: the attribute on each member it writes.
using System;

namespace Sellerix.ByteParser.Attributes
{
    /// <summary>
    /// Marks a member for serialization, at the position given by Order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DataMemberAttribute : Attribute
    {
        public int Order { get; set; }

        public bool IsRequired { get; set; }
    }
}
