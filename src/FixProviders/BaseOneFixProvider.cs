/*
 * Base for code fix providers that each handle one diagnostic id. A derived class supplies the id
 * and the document edit, and this class registers one action per reported diagnostic and uses the
 * batch fixer for fix-all.
 */
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CodeActions;
using Microsoft.CodeAnalysis.CodeFixes;

namespace Sellerix.ByteParser.Analyzer.FixProviders
{
    /// <summary>
    /// Fix provider for one diagnostic id: offers one action per diagnostic, titled with the id's
    /// FixMessage, whose change is FixCode.
    /// </summary>
    public abstract class BaseOneFixProvider : CodeFixProvider
    {
        protected abstract string DiagnosticId { get; }

        protected abstract Task<Document> FixCode(Document document, Diagnostic diagnostic, CancellationToken cancellationToken);

        public sealed override ImmutableArray<string> FixableDiagnosticIds => ImmutableArray.Create(DiagnosticId);

        public sealed override FixAllProvider GetFixAllProvider() => WellKnownFixAllProviders.BatchFixer;

        public sealed override Task RegisterCodeFixesAsync(CodeFixContext context)
        {
            // The title is looked up from the message data registered under DiagnosticId, so every
            // derived id needs an entry there. The title is also passed as the equivalence key,
            // which lets the batch fixer group these actions across diagnostics.
            var title = AnalyzerMessageDataCollection.GetById(DiagnosticId).FixMessage;
            foreach (var diagnostic in context.Diagnostics)
            {
                // The lambda defers FixCode until the action is invoked, and it captures this
                // loop's diagnostic for that action.
                context.RegisterCodeFix(CodeAction.Create(title, cancellationToken => FixCode(context.Document, diagnostic, cancellationToken), title), diagnostic);
            }
            return Task.CompletedTask;
        }
    }
}
