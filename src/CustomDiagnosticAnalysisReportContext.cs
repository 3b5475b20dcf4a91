/*
 * Gathers the diagnostics found while analyzing one syntax node and emits them later through that
 * node's context, all sharing one property bag. Callers may add parameters and reports in any
 * order before ReportAll. The bag is frozen only inside ReportAll, so a parameter added after a
 * report still reaches that report's diagnostic.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Diagnostics;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Sellerix.ByteParser.Analyzer
{
    /// <summary>
    /// This class was created for analyzers to cache diagnostics and report them together with shared parameters
    /// </summary>
    public class CustomDiagnosticAnalysisReportContext
    {
        SyntaxNodeAnalysisContext Context { get; }
        /// <summary>
        /// Setting a key again overwrites its value, so the last AddParameter for a key wins.
        /// </summary>
        ImmutableDictionary<string, string>.Builder _parametersBuilder= ImmutableDictionary.CreateBuilder<string, string>();
        List<ReportRecord> _reportRecords = new List<ReportRecord>();
        public int Count => _reportRecords.Count;
        public CustomDiagnosticAnalysisReportContext(SyntaxNodeAnalysisContext context)
        {
            Context = context;
        }

        public void AddParameter(string key, string value)
        {
            _parametersBuilder[key] = value;
        }

        public void AddReport(DiagnosticDescriptor diagnosticDescriptor, Location location, params object[] parameters)
        {
            _reportRecords.Add(new ReportRecord (diagnosticDescriptor, location, parameters));
        }

        /// <summary>
        /// Records are not cleared, so a second call reports every record again, with whatever
        /// parameters exist at that time.
        /// </summary>
        public void ReportAll()
        {
            var parameters = _parametersBuilder.ToImmutable();
            foreach(var rec in _reportRecords)
            {
                // The shared parameters become each diagnostic's properties. The record's own
                // arguments fill the descriptor's message format.
                Context.ReportDiagnostic(Diagnostic.Create(rec.DiagnosticDescriptor, rec.Location, parameters, rec.MessageParameters));
            }
        }
        /// <summary>
        /// Holds one pending diagnostic until ReportAll.
        /// </summary>
        readonly struct ReportRecord
        {
            public DiagnosticDescriptor DiagnosticDescriptor { get; }
            public Location Location { get;}
            public object[] MessageParameters { get;}
            public ReportRecord(DiagnosticDescriptor diagnosticDescriptor,Location location,object[] messageParameters)
            {
                DiagnosticDescriptor = diagnosticDescriptor;
                Location = location;
                MessageParameters = messageParameters;
            }
        }
    }
}
