namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    /// <summary>
    /// Error, because a property with the attribute must have a setter to be deserialized.
    /// </summary>
    class NoSetterMessageData : AnalyzerMessageData
    {
        public override string Id => "BP003";

        public override string Title => "Property should have setter";

        public override string MessageFormat => "Property '{0}' should have setter";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Add Setter";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Error;
    }
}
