namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    /// <summary>
    /// Error for a struct property whose data-member attribute does not set IsRequired to true.
    /// </summary>
    class NotRequiredStructMemberMessageData : AnalyzerMessageData
    {
        public override string Id => "BP006";

        public override string Title => "Struct member should be required";

        public override string MessageFormat => "Property '{0}' of a struct should have IsRequired = true";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Add Required";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Error;
    }
}
