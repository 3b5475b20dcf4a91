/*
 * Defines the error BP001, which is raised when a property's DataMember attribute sets no Order
 * value. The message has no placeholder, so the name argument the analyzer passes does not appear
 * in its text.
 */
namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    class NoOrderMessageData : AnalyzerMessageData
    {
        public override string Id => "BP001";

        public override string Title => "Property should have Order";

        public override string MessageFormat => "Property should have Order";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Add Order";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Error;
    }
}
