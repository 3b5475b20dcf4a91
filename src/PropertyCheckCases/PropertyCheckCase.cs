/*
 * Base for a property-level rule: a subclass decides in Check whether a property declared in a
 * given type passes. Report raises a message's descriptor at the symbol's first declaration and
 * uses the symbol's name as the message argument.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Diagnostics;
using Sellerix.ByteParser.Analyzer.MessageDatas;
using System.Linq;

namespace Sellerix.ByteParser.Analyzer.PropertyCheckCases
{
    public abstract class PropertyCheckCase
    {
        /// <summary>
        /// Receives both the containing type's syntax and the property's syntax, so a rule can look
        /// at the property in relation to its type.
        /// </summary>
        public abstract bool Check(TypeDeclarationSyntax typeDeclaration, PropertyDeclarationSyntax propertyDeclaration);

        /// <summary>
        /// Uses the first declaring syntax reference, so a symbol with several declarations is
        /// reported at one place only.
        /// </summary>
        private static void Report(SyntaxNodeAnalysisContext context, AnalyzerMessageData messageData, ISymbol symbol)
        {
            context.ReportDiagnostic(Diagnostic.Create(messageData.DiagnosticDescriptor, symbol.DeclaringSyntaxReferences.First().GetSyntax().GetLocation(),symbol.Name));
        }
    }
}
