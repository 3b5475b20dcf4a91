namespace Sellerix.ByteParser.Analyzer
{
    /// <summary>
    /// Full metadata names of the serializer library's types that the analyzers look up.
    /// </summary>
    internal static class SyntaxFacts
    {
        public const string IBaseDtoName = "Sellerix.ByteParser.Attributes.IBaseDTO";
        public const string DataMemberName = "Sellerix.ByteParser.Attributes.DataMemberAttribute";
    }
}
