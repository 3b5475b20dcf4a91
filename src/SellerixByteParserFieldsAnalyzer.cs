/*
 * Finds class, record and struct declarations that implement the DTO interface named by
 * SyntaxFacts.IBaseDtoName. For each such type, it reports every field that carries the attribute
 * named by SyntaxFacts.DataMemberName. Both symbols are resolved once per compilation, and the
 * per-node action receives them through a closure. If either type is absent from the compilation,
 * no node action is registered and the analyzer reports nothing. Partial types are checked only at
 * their first declaration, while the field scan still covers every part.
 */
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Diagnostics;
using System.Collections.Immutable;

namespace Sellerix.ByteParser.Analyzer
{
    /// <summary>
    /// Generated code is analyzed and reported on, just like hand-written code.
    /// </summary>
    [DiagnosticAnalyzer(LanguageNames.CSharp)]
    public class SellerixByteParserFieldsAnalyzer : DiagnosticAnalyzer
    {
        public override ImmutableArray<DiagnosticDescriptor> SupportedDiagnostics => ImmutableArray.Create(AnalyzerMessageDataCollection.FieldWillNotBeSerialized.DiagnosticDescriptor);

        public override void Initialize(AnalysisContext context)
        {
            context.EnableConcurrentExecution();
            context.ConfigureGeneratedCodeAnalysis(GeneratedCodeAnalysisFlags.ReportDiagnostics | GeneratedCodeAnalysisFlags.Analyze);
            context.RegisterCompilationStartAction(
                (ctx) =>
                {
                    // Lookup is by metadata name. A name that matches no type, or more than one,
                    // gives null, and the analyzer then stays inactive for that compilation.
                    var ibaseDTOType = ctx.Compilation.GetTypeByMetadataName(SyntaxFacts.IBaseDtoName);
                    var dataMemberAttributeType = ctx.Compilation.GetTypeByMetadataName(SyntaxFacts.DataMemberName);
                    if (ibaseDTOType is null || dataMemberAttributeType is null)
                    {
                        return;
                    }
                    // Record structs are listed apart from record declarations because Roslyn
                    // gives them their own syntax kind.
                    ctx.RegisterSyntaxNodeAction(nodeContext => AnalyzeSymbol(nodeContext, ibaseDTOType, dataMemberAttributeType), SyntaxKind.ClassDeclaration, SyntaxKind.RecordDeclaration, SyntaxKind.RecordStructDeclaration, SyntaxKind.StructDeclaration);
                });
        }

        private static void AnalyzeSymbol(SyntaxNodeAnalysisContext context, INamedTypeSymbol ibaseDTOType, INamedTypeSymbol dataMemberAttributeType)
        {
            var model = context.SemanticModel;
            var node = context.Node as TypeDeclarationSyntax;
            if (node is null)
            {
                return;
            }
            var typeSymbol = model.GetDeclaredSymbol(node);
            if (typeSymbol is null)
            {
                return;
            }

            // Every part of a partial type sees all of its fields, so only the first part is
            // checked and each field is reported once.
            var firstDeclaration = typeSymbol.DeclaringSyntaxReferences.First();
            // Both the tree and the span are compared, because two partial parts in different
            // files could have equal spans.
            if (firstDeclaration.SyntaxTree != node.SyntaxTree || firstDeclaration.Span != node.Span)
            {
                return;
            }

            // AllInterfaces includes interfaces inherited through base types and other interfaces.
            // A type whose base class implements the DTO interface is therefore checked too.
            if (!typeSymbol.AllInterfaces.Any(i => i.Equals(ibaseDTOType, SymbolEqualityComparer.Default)))
            {
                return;
            }

            // GetMembers covers every partial declaration.
            foreach (var field in typeSymbol.GetMembers().OfType<IFieldSymbol>())
            {
                // The attribute class must equal the resolved DataMember type exactly, so an
                // attribute class derived from it does not trigger a report. The diagnostic is
                // placed at the field's first declared location, with the field name as its
                // message argument.
                if (!(field.GetAttributes().FirstOrDefault(attr => dataMemberAttributeType.Equals(attr.AttributeClass, SymbolEqualityComparer.Default)) is null))
                {
                    context.ReportDiagnostic(Diagnostic.Create(AnalyzerMessageDataCollection.FieldWillNotBeSerialized.DiagnosticDescriptor, field.Locations.First(),field.Name));
                }
            }
        }
    }
}
