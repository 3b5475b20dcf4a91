/*
 * Defines the warning BP010, which says a field is skipped by serialization and suggests turning
 * it into a property; {0} in the message takes the field's name.
 */
using System;

namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    class FieldWillNotBeSerialized : AnalyzerMessageData
    {
        public override string Id => "BP010";

        public override string Title => "Fields serialization doesn't supported";

        public override string MessageFormat => "Field '{0}' will not be serialized. Fields serialization doesn't supported";

        public override string Category => "ByteParser.Design";

        public override string Description => "";

        public override string FixMessage => "Convert field to property";

        public override Microsoft.CodeAnalysis.DiagnosticSeverity DiagnosticSeverity => Microsoft.CodeAnalysis.DiagnosticSeverity.Warning;
    }
}
