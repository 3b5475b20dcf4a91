namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    /// <summary>
    /// Warning for a property whose order is not the next one expected in the type's sequence.
    /// </summary>
    class OutOfOrderMessageData : AnalyzerMessageData
    {
        public override string Id => "BP008";

        public override string Title => "Property order is out of sequence";

        public override string MessageFormat => "Order of '{0}' property is not the next expected one";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Reassign Orders";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Warning;
    }
}
