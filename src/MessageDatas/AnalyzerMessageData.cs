/*
 * Describes one analyzer diagnostic through abstract text, category and severity members that each
 * subclass overrides. From those members the class builds a single DiagnosticDescriptor, which is
 * always enabled by default. The analyzer reads that descriptor both to declare what it supports
 * and to create every report it makes.
 */
using Microsoft.CodeAnalysis;

namespace Sellerix.ByteParser.Analyzer.MessageDatas
{
    internal abstract class AnalyzerMessageData
    {
        /// <summary>
        /// Holds the descriptor after its first build so that later reads return the same instance.
        /// </summary>
        private DiagnosticDescriptor _cachedDiagnosticDescriptor;  

        public abstract string Id { get; }
        public abstract string Title { get; }
        public abstract string MessageFormat { get; }
        public abstract string Category { get; }
        public abstract string Description { get; }
        public virtual string HelpLink { get; } = "";
        /// <summary>
        /// Not passed into the descriptor; it is separate text that describes the suggested change.
        /// </summary>
        public abstract string FixMessage { get; }
        public abstract DiagnosticSeverity DiagnosticSeverity { get; }

        /// <summary>
        /// Built on first access from the overridden members and then reused, so values the
        /// overrides return afterwards are not reflected in the descriptor.
        /// </summary>
        public DiagnosticDescriptor DiagnosticDescriptor => 
            _cachedDiagnosticDescriptor ?? (_cachedDiagnosticDescriptor = new DiagnosticDescriptor(Id, 
                                                                                                   Title, 
                                                                                                   MessageFormat,
                                                                                                   Category, 
                                                                                                   DiagnosticSeverity, 
                                                                                                   isEnabledByDefault: true, 
                                                                                                   Description,
                                                                                                   HelpLink));

    }
}
