using System;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CodeActions;
using Microsoft.CodeAnalysis.CodeFixes;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Diagnostics;
using Sellerix.ByteParser.Attributes;

namespace Sellerix.ByteParser.Analyzer.Tests
{
    /// <summary>
    /// Compiles snippets against the serializer's types and runs the analyzers and the code fix
    /// on them, as the compiler and an IDE do.
    /// </summary>
    static class AnalyzerRunner
    {
        static readonly MetadataReference[] References = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES"))
            .Split(System.IO.Path.PathSeparator)
            .Append(typeof(IBaseDTO).Assembly.Location)
            .Select(path => (MetadataReference)MetadataReference.CreateFromFile(path))
            .ToArray();

        /// <summary>
        /// Returns each analyzer diagnostic as its id and message, in source order, file by file.
        /// </summary>
        public static string[] Analyze(params string[] sources)
        {
            var trees = sources.Select((source, index) => CSharpSyntaxTree.ParseText(source, path: "File" + index + ".cs"));
            var compilation = CSharpCompilation.Create("Snippet", trees, References, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            return Diagnostics(compilation).Result
                .OrderBy(d => d.Location.SourceTree?.FilePath).ThenBy(d => d.Location.SourceSpan.Start).ThenBy(d => d.Id)
                .Select(d => d.Id + " " + d.GetMessage())
                .ToArray();
        }

        /// <summary>
        /// Applies the BP006 fix to the first BP006 diagnostic of the snippet and returns the new
        /// source.
        /// </summary>
        public static async Task<string> FixRequired(string source)
        {
            var workspace = new AdhocWorkspace();
            var project = workspace.AddProject("Snippet", LanguageNames.CSharp)
                .WithCompilationOptions(new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary))
                .WithMetadataReferences(References);
            var document = project.AddDocument("Snippet.cs", source);
            var diagnostic = (await Diagnostics(await document.Project.GetCompilationAsync())).First(d => d.Id == "BP006");
            CodeAction action = null;
            var context = new CodeFixContext(document, diagnostic, (registered, _) => action = registered, default);
            await new NotRequiredMemberFixProvider().RegisterCodeFixesAsync(context);
            var operation = (await action.GetOperationsAsync(default)).OfType<ApplyChangesOperation>().Single();
            return (await operation.ChangedSolution.GetDocument(document.Id).GetTextAsync()).ToString();
        }

        static Task<ImmutableArray<Diagnostic>> Diagnostics(Compilation compilation)
        {
            var analyzers = ImmutableArray.Create<DiagnosticAnalyzer>(new SellerixByteParserPropertyAnalyzer(), new SellerixByteParserFieldsAnalyzer());
            return compilation.WithAnalyzers(analyzers).GetAnalyzerDiagnosticsAsync();
        }
    }
}
