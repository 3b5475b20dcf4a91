/*
 * Defines the warning BP002, which is raised for an instance property of an IBaseDTO type that has
 * no DataMemberAttribute.
 */
namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    class NoDataMemberMessageData : AnalyzerMessageData
    {
        public override string Id => "BP002";

        public override string Title => "All IBaseDTO properties should have DataMemberAttribute";

        /// <summary>
        /// {0} receives the property name that the analyzer passes when it reports.
        /// </summary>
        public override string MessageFormat => "Property '{0}' doesn't have DataMemberAttribute";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Add DataMember";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Warning;
    }
}
