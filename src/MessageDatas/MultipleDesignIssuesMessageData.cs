/*
 * Defines the info-level BP007, which summarises a type that has more than one issue. The analyzer
 * reports it at the type declaration and passes the type's name as {0}.
 */
using System;

namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    class MultipleDesignIssuesMessageData : AnalyzerMessageData
    {
        public override string Id => "BP007";

        public override string Title => "Type have multiple design issues";

        public override string MessageFormat => "Type '{0}' has multiple design issues";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Make type fully serializable";

        public string FixMessageWithConstructor => "Make type fully serializable with constructor";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Info;
    }
}
