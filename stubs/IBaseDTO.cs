// Stand-in for the serializer library's type: the marker interface of the types it writes.
namespace Sellerix.ByteParser.Attributes
{
    /// <summary>
    /// Marks a type whose DataMember properties the serializer writes.
    /// </summary>
    public interface IBaseDTO
    {
    }
}
