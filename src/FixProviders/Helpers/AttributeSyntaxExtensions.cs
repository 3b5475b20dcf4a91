using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Editing;
using Microsoft.CodeAnalysis.Formatting;

namespace Sellerix.ByteParser.Analyzer.FixProviders.Helpers
{
    /// <summary>
    /// Attribute edits shared by the fix providers.
    /// </summary>
    public static class AttributeSyntaxExtensions
    {
        /// <summary>
        /// Sets IsRequired = true, in place of an existing IsRequired argument or after the other
        /// arguments.
        /// </summary>
        public static AttributeSyntax AddRequiredToAttribute(this AttributeSyntax attribute, SyntaxGenerator generator)
        {
            var trueExpression = (ExpressionSyntax)generator.TrueLiteralExpression();
            var isRequired = attribute.ArgumentList?.Arguments.FirstOrDefault(arg => arg.NameEquals?.Name.Identifier.Text == "IsRequired");
            if (isRequired != null)
            {
                return attribute.ReplaceNode(isRequired.Expression, trueExpression.WithTriviaFrom(isRequired.Expression));
            }
            var argument = (AttributeArgumentSyntax)generator.AttributeArgument("IsRequired", trueExpression);
            return attribute.AddArgumentListArguments(argument).WithAdditionalAnnotations(Formatter.Annotation);
        }
    }
}
