/*
 * Defines the error BP004, which is raised for each property whose DataMember Order value is
 * shared with another property of the same type.
 */
namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    class DuplicatedOrderMessageData : AnalyzerMessageData
    {
        public override string Id => "BP004";

        public override string Title => "Duplicated Order";

        /// <summary>
        /// The analyzer fills {0} with the property's name.
        /// </summary>
        public override string MessageFormat => "Order of '{0}' property is duplicated";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Reassign Orders";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Error;

    }
}
