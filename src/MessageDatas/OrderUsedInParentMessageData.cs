namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    /// <summary>
    /// Error for a property whose order is already taken by a property of a base type.
    /// </summary>
    class OrderUsedInParentMessageData : AnalyzerMessageData
    {
        public override string Id => "BP009";

        public override string Title => "Order is used in base type";

        public override string MessageFormat => "Order {0} is already used by a base type";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Reassign Orders";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Error;
    }
}
