/*
 * Defines the error BP005, which is raised when a DataMember property has no get accessor; {0} in
 * the message takes the property name.
 */
namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    class NoGetterMessageData : AnalyzerMessageData
    {
        public override string Id => "BP005";

        public override string Title => "Property should have getter";

        public override string MessageFormat => "Property '{0}' should have getter";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Add Getter";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Error;
    }
}
