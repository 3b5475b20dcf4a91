/*
 * Sample DTOs that exercise the analyzers' checks. Id in the base Entity and Customer both take
 * Order 0, Note has DataMember with no Order, Total has no attribute, and Lines and Items share
 * Order 2. Status has no setter, Code has no getter, Count is a field, and the struct's members do
 * not set IsRequired = true.
 */
using Sellerix.ByteParser.Attributes;

namespace Example
{
    public class Entity
    {
        [DataMember(Order = 0)]
        public int Id { get; set; }
    }

    public class Order : Entity, IBaseDTO
    {
        [DataMember(Order = 0)]
        public int Customer { get; set; }

        [DataMember]
        public string Note { get; set; }

        public decimal Total { get; set; }

        [DataMember(Order = 2)]
        public int Lines { get; set; }

        [DataMember(Order = 2)]
        public int Items { get; set; }

        [DataMember(Order = 4)]
        public int Status { get; }

        [DataMember(Order = 5)]
        public int Code { set { } }

        [DataMember(Order = 6)]
        public int Count;
    }

    public struct Point : IBaseDTO
    {
        [DataMember(Order = 0)]
        public int X { get; set; }

        [DataMember(Order = 2, IsRequired = false)]
        public int Y { get; set; }
    }
}
