/*
 * Walks a syntax tree, including directive trivia, and pairs each #endregion with the most recent
 * #region that is still open. Open regions sit on a stack, so nesting resolves inner first. For
 * "#region A, #region B, #endregion, #endregion", the first #endregion closes B and the second
 * closes A. Regions left open at the end stay on the stack and never reach the pair list.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System.Collections.Generic;

namespace Sellerix.ByteParser.Analyzer
{
    class RegionsWalker : CSharpSyntaxWalker
    {
        Stack<RegionDirectiveTriviaSyntax> _notClosedRegions = new Stack<RegionDirectiveTriviaSyntax>();
        List<(RegionDirectiveTriviaSyntax, EndRegionDirectiveTriviaSyntax)> _regions = new List<(RegionDirectiveTriviaSyntax, EndRegionDirectiveTriviaSyntax)>();
        /// <summary>
        /// Without StructuredTrivia depth, the walker would not descend into directive trivia, and
        /// the region visit methods would never run.
        /// </summary>
        public RegionsWalker():base(Microsoft.CodeAnalysis.SyntaxWalkerDepth.StructuredTrivia)
        {
        }

        public override void VisitRegionDirectiveTrivia(RegionDirectiveTriviaSyntax node)
        {
            _notClosedRegions.Push(node);
            base.VisitRegionDirectiveTrivia(node);
        }

        public override void VisitTrivia(Microsoft.CodeAnalysis.SyntaxTrivia trivia)
        {
            if(trivia.IsKind(SyntaxKind.PreprocessingMessageTrivia))
            {
                var txt = trivia.ToFullString();
            }
            base.VisitTrivia(trivia);
        }

        public override void VisitEndRegionDirectiveTrivia(EndRegionDirectiveTriviaSyntax node)
        {
            // An #endregion with no open region is skipped, which avoids Pop throwing on an empty
            // stack.
            if(_notClosedRegions.Count>0)
            {
                _regions.Add((_notClosedRegions.Pop(), node));
            }
            
            base.VisitEndRegionDirectiveTrivia(node);
        }
        public void PrintAllRegions()
        {
            foreach(var (startRegion, endRegion) in _regions)
            {

            }
        }
    }
}
