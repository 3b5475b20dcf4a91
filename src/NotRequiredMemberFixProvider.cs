/*
 * Code fix for the not-required struct member diagnostic. It takes the node at the diagnostic's
 * span, requires it to be a property declaration, and finds that property's DataMember attribute.
 * That attribute is then swapped for the version AddRequiredToAttribute builds. If the syntax
 * root, the property or the attribute cannot be found, the document comes back unchanged, so no
 * code action result alters code.
 */
using System.Collections.Immutable;
using System.Composition;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CodeActions;
using Microsoft.CodeAnalysis.CodeFixes;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Editing;
using System.Linq;
using Microsoft.CodeAnalysis.Formatting;
using Sellerix.ByteParser.Analyzer.FixProviders;
using Sellerix.ByteParser.Analyzer.FixProviders.Helpers;

namespace Sellerix.ByteParser.Analyzer
{
    /// <summary>
    /// Adds Required to attribute
    /// </summary>
    [ExportCodeFixProvider(LanguageNames.CSharp, Name = "NotRequiredMemberFixProvider"), Shared]
    public class NotRequiredMemberFixProvider : BaseOneFixProvider
    {
        protected override string DiagnosticId => AnalyzerMessageDataCollection.NotRequiredStructMemberMessageData.Id;

        protected override async Task<Document> FixCode(Document document, Diagnostic diagnostic, CancellationToken cancellationToken)
        {
            var root = await document.GetSyntaxRootAsync(cancellationToken).ConfigureAwait(false);
            if (root is null)
            {
                return document;
            }
            var node = root.FindNode(diagnostic.Location.SourceSpan);
            var generator = SyntaxGenerator.GetGenerator(document);

            if (!(node is PropertyDeclarationSyntax property))
            {
                return document;
            }

            // The match compares the attribute name text exactly with "DataMember". For example,
            // [DataMemberAttribute] or [System.Runtime.Serialization.DataMember] does not match,
            // and the fix returns the document unchanged.
            var dataMemberAttribute = property.AttributeLists.Count == 0 ? null :
                property.AttributeLists
                .SelectMany(l => l.Attributes)
                .FirstOrDefault(attr => attr.Name.NormalizeWhitespace("    ", "\r\n").ToFullString() == "DataMember");

            if (dataMemberAttribute is null)
            {
                return document;
            }

            // ReplaceNode yields a new root with only this attribute changed, and the document is
            // rebuilt around that root.
            var newNode = root.ReplaceNode(dataMemberAttribute, dataMemberAttribute.AddRequiredToAttribute (generator));

            return document.WithSyntaxRoot(newNode);
        }
    }
}
