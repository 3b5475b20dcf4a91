/*
 * Roslyn analyzer that enforces ByteParser serialization rules on classes and structs that
 * implement IBaseDTO. Once per compilation it resolves the IBaseDTO, DataMemberAttribute and
 * object symbols, then runs AnalyzeSymbol for each class or struct declaration. AnalyzeSymbol
 * inspects the type's own properties and, through GetOrdersInParent, the Order values already used
 * by its base classes. Reports are not sent straight away: they collect in a
 * CustomDiagnosticAnalysisReportContext, a summary diagnostic is added when the collector holds
 * more than one, and ReportAll then emits them together. GetOrder and GetIsRequired read named
 * arguments of the DataMember attribute.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Diagnostics;
using Microsoft.CodeAnalysis.Operations;
using Sellerix.ByteParser.Analyzer.MessageDatas;
using Sellerix.ByteParser.Attributes;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;

namespace Sellerix.ByteParser.Analyzer
{
    /// <summary>
    /// Runs per class or struct declaration; a partial type is analyzed once, from its first part,
    /// and sees members through the full symbol.
    /// </summary>
    [DiagnosticAnalyzer(LanguageNames.CSharp)]
    public class SellerixByteParserPropertyAnalyzer : DiagnosticAnalyzer
    {
        
        /// <summary>
        /// Every descriptor this analyzer reports must appear here, because Roslyn rejects a
        /// diagnostic whose id the analyzer has not declared.
        /// </summary>
        public override ImmutableArray<DiagnosticDescriptor> SupportedDiagnostics
        {
            get
            {
                return ImmutableArray.Create(AnalyzerMessageDataCollection.NoOrderMessageData.DiagnosticDescriptor,
                    AnalyzerMessageDataCollection.NoDataMemberMessageData.DiagnosticDescriptor,
                    AnalyzerMessageDataCollection.NoSetterMessageData.DiagnosticDescriptor,
                    AnalyzerMessageDataCollection.NoGetterMessageData.DiagnosticDescriptor,
                    AnalyzerMessageDataCollection.DuplicatedOrderMessageData.DiagnosticDescriptor,
                    AnalyzerMessageDataCollection.NotRequiredStructMemberMessageData.DiagnosticDescriptor,
                    AnalyzerMessageDataCollection.MultipleDesignIssuesMessageData.DiagnosticDescriptor,
                    AnalyzerMessageDataCollection.OutOfOrderMessageData.DiagnosticDescriptor,
                    AnalyzerMessageDataCollection.OrderUsedInParentMessageData.DiagnosticDescriptor);
            }
        }

        public override void Initialize(AnalysisContext context)
        {
            // Each call to AnalyzeSymbol creates its own dictionaries and report context, so
            // concurrent calls share no mutable state.
            context.EnableConcurrentExecution();
            // Generated sources are analyzed and reported like hand-written ones, so generated
            // DTOs are checked too.
            context.ConfigureGeneratedCodeAnalysis(GeneratedCodeAnalysisFlags.Analyze | GeneratedCodeAnalysisFlags.ReportDiagnostics);
            context.RegisterCompilationStartAction(compilationContext =>
            {
                // Resolved once per compilation and captured by the node action.
                // GetTypeByMetadataName returns null when the type is missing or ambiguous; in
                // that case the interface test below matches nothing and every type is skipped.
                var ibaseDTOType = compilationContext.Compilation.GetTypeByMetadataName(typeof(IBaseDTO).FullName);
                var dataMemberAttributeType = compilationContext.Compilation.GetTypeByMetadataName(typeof(DataMemberAttribute).FullName);
                var objectType = compilationContext.Compilation.GetTypeByMetadataName(typeof(object).FullName);
                // Only class and struct declarations trigger analysis; other type kinds are not
                // registered.
                compilationContext.RegisterSyntaxNodeAction(ctx => AnalyzeSymbol(ctx, ibaseDTOType, dataMemberAttributeType, objectType), SyntaxKind.StructDeclaration, SyntaxKind.ClassDeclaration);
            });          
        }

        /// <summary>
        /// Order of work: it first rejects non-DTO declarations and every part of a partial type
        /// except the first. It then checks each property of the type and groups the properties by
        /// Order. After the loop it compares the groups with the base-class orders, and it emits
        /// the collected reports only at the end.
        /// </summary>
        private static void AnalyzeSymbol(SyntaxNodeAnalysisContext context, INamedTypeSymbol ibaseDTOType, INamedTypeSymbol dataMemberAttributeType, INamedTypeSymbol objectType)
        {
            var model = context.SemanticModel;
            // The registered kinds always give a TypeDeclarationSyntax; the null check is a guard.
            var typeDeclaration = context.Node as TypeDeclarationSyntax;
            if (typeDeclaration == null)
            {
                return;
            }
            var typeSymbol = model.GetDeclaredSymbol(typeDeclaration, context.CancellationToken);

            if (typeSymbol == null)
            {
                return;
            }

            // Every part of a partial type sees all of its members, so only the first part is
            // analyzed and each issue is reported once.
            var firstDeclaration = typeSymbol.DeclaringSyntaxReferences.First();
            if (firstDeclaration.SyntaxTree != typeDeclaration.SyntaxTree || firstDeclaration.Span != typeDeclaration.Span)
            {
                return;
            }

            // AllInterfaces includes interfaces inherited through base types, so a class derived
            // from a DTO class is analyzed as well.
            if (!typeSymbol.AllInterfaces.Any(i => i.Equals(ibaseDTOType, SymbolEqualityComparer.Default)))
            {
                return;
            }

            // Maps each Order value to the properties that use it, so that duplicates can be found
            // once every property has been seen.
            var propertiesByOrder = new Dictionary<int, List<IPropertySymbol>>();
            var properties = new List<IPropertySymbol>();
            var customContext = new CustomDiagnosticAnalysisReportContext(context);
            // Order values from every base class between this type and object, so the type's own
            // numbering can skip them.
            var ordersInParent = GetOrdersInParent(typeSymbol, objectType, dataMemberAttributeType);

            // Parent orders are attached as a comma-joined string; for example, base orders 0 and
            // 1 become "0,1".
            customContext.AddParameter("PropertiesOrdersInParent", string.Join(",", ordersInParent));
            
            // GetMembers returns only members declared on this type, across all of its partial
            // parts; inherited properties are checked when their own declaring type is analyzed.
            foreach (var property in typeSymbol.GetMembers().OfType<IPropertySymbol>())
            {
                context.CancellationToken.ThrowIfCancellationRequested();
               
                // The match is by symbol identity with the resolved DataMemberAttribute, so an
                // attribute with the same name from another namespace does not count.
                var dataMemberAttribute = property.GetAttributes().FirstOrDefault(attr => dataMemberAttributeType.Equals(attr.AttributeClass, SymbolEqualityComparer.Default));

                if (dataMemberAttribute == null)
                {
                    // Static, abstract and computed properties may lack the attribute, since they
                    // hold no state of their own to serialize.
                    if(!property.IsStatic && !property.IsAbstract && !IsPropertyComputed(model, property, context.CancellationToken))
                    {
                        Report(customContext, AnalyzerMessageDataCollection.NoDataMemberMessageData, property);
                    }
                    // A property without the attribute skips the Order, getter, setter and struct
                    // checks below.
                    continue;
                }

                properties.Add(property);

                // Only a named Order argument is read; a value passed to a constructor would leave
                // order null and trigger BP001.
                var order = GetOrder(dataMemberAttribute);
                if (order == null)
                {
                    Report(customContext, AnalyzerMessageDataCollection.NoOrderMessageData, property);
                }
                else
                {
                    if (!propertiesByOrder.TryGetValue(order.Value, out var list))
                    {
                        propertiesByOrder[order.Value] = new List<IPropertySymbol> { property };
                    }
                    else
                    {
                        list.Add(property);
                    }
                }
                
                // The decision uses the declaration's syntax kind, so every DataMember property of
                // a struct must set IsRequired to true.
                if (typeDeclaration is StructDeclarationSyntax)
                {
                    // "!= true" flags both an explicit false and a missing IsRequired argument,
                    // which gives null.
                    if (GetIsRequired(dataMemberAttribute) != true)
                    {
                        Report(customContext, AnalyzerMessageDataCollection.NotRequiredStructMemberMessageData, property);
                    }
                }

                if (property.GetMethod == null)
                {
                    Report(customContext, AnalyzerMessageDataCollection.NoGetterMessageData, property);
                }
                // An init accessor is still a SetMethod, so init-only properties pass this check;
                // get-only properties do not.
                if (property.SetMethod == null)
                {
                    Report(customContext, AnalyzerMessageDataCollection.NoSetterMessageData, property);
                }
            }
            // Must run after the loop, because it needs the complete grouping; abstract types are
            // exempt only from the gap check.
            ReportDuplicatedOrOutOfOrder(customContext, typeSymbol.IsAbstract  , propertiesByOrder, ordersInParent);
            // The summary is added to the collector before ReportAll, so it is emitted together
            // with the issues it sums up; it points at the type declaration and uses the type's
            // name.
            if (customContext.Count > 1)
            {
                Report(customContext, AnalyzerMessageDataCollection.MultipleDesignIssuesMessageData, typeDeclaration, typeSymbol.Name);
            }
            customContext.ReportAll();
        }

        /// <summary>
        /// Walks from the direct base type upwards and stops at object or at the end of the chain.
        /// For every property in each ancestor, declared at any accessibility, it collects the
        /// Order of the matching DataMember attribute. Repeated values are kept. For example, a
        /// direct base with orders 0 and 1 over a base with order 2 gives [0, 1, 2].
        /// </summary>
        private static List<int> GetOrdersInParent(INamedTypeSymbol typeSymbol, INamedTypeSymbol stopBaseSymbol, INamedTypeSymbol dataMemberAttributeSymbol)
        {
            INamedTypeSymbol curType = typeSymbol.BaseType;
            List<int> propertiesOrdersInParent = new List<int>();
            for (; curType != null && !SymbolEqualityComparer.Default.Equals(curType, stopBaseSymbol); curType = curType.BaseType)
            {
                foreach (var member in curType.GetMembers().OfType<IPropertySymbol>())
                {
                    int? propOrder = GetOrder(member.GetAttributes().FirstOrDefault(attr => dataMemberAttributeSymbol.Equals(attr.AttributeClass, SymbolEqualityComparer.Default)));
                    if (propOrder != null)
                    {
                        propertiesOrdersInParent.Add(propOrder.Value);
                    }
                }
            }
            return propertiesOrdersInParent;
        }

        /// <summary>
        /// Returns null when there is no attribute, when there is no named Order argument, or when
        /// its value is not an int. FirstOrDefault over the argument pairs yields a default pair
        /// with a null Key when Order is absent, which is why the Key is checked.
        /// </summary>
        private static int? GetOrder(AttributeData attributeData)
        {
            if (attributeData == null)
            {
                return null;
            }
            var namedArg = attributeData.NamedArguments.FirstOrDefault(arg => arg.Key == "Order");

            if (namedArg.Key != null && namedArg.Value.Value is int order)
            {
                return order;
            }

            return null;
        }

        /// <summary>
        /// Behaves like GetOrder for IsRequired. No Key check is needed, because the Value of the
        /// default pair is not a bool, so a missing argument also gives null.
        /// </summary>
        private static bool? GetIsRequired(AttributeData attributeData)
        {
            if (attributeData == null)
            {
                return null;
            }
            var namedArg = attributeData.NamedArguments.FirstOrDefault(arg => arg.Key == "IsRequired");

            if (namedArg.Value.Value is bool isRequired)
            {
                return isRequired;
            }
            return null;
        }

        /// <summary>
        /// The type's own orders are expected to fill, in sequence and starting from 0, the values
        /// that parent types do not use. Groups are visited in ascending Order. Each property gets
        /// at most one report: a clash with a parent order comes first, then a duplicate, then a
        /// gap. The expected value advances once per property whatever was reported, and a negative
        /// Order never matches, because the expected value starts at 0 or above.
        /// </summary>
        private static void ReportDuplicatedOrOutOfOrder(CustomDiagnosticAnalysisReportContext context, bool abstractClass, Dictionary<int, List<IPropertySymbol>> propertiesByOrder, List<int> parentOrders)
        {
            // Steps past every value already used by a parent. With parent orders [0, 1, 3],
            // starting from -1 gives 2, and starting from 2 gives 4.
            int GetNextExpectedOrder(int previousExpected, List<int> parent)
            {
                while (parent.Contains(++previousExpected)) { }
                return previousExpected;
            }

            var expectedOrder = GetNextExpectedOrder(-1, parentOrders);

            foreach (var pair in propertiesByOrder.OrderBy(kv => kv.Key))
            {
                foreach (var property in pair.Value)
                {
                    if (parentOrders.Contains(pair.Key))
                    {
                        // Passes the order value, not the property name, as the message argument.
                        Report(context, AnalyzerMessageDataCollection.OrderUsedInParentMessageData, property, pair.Key);

                    }
                    else if (pair.Value.Count > 1)
                    {
                        Report(context, AnalyzerMessageDataCollection.DuplicatedOrderMessageData, property);
                    }
                    else if (pair.Key != expectedOrder && !abstractClass)
                    {
                        Report(context, AnalyzerMessageDataCollection.OutOfOrderMessageData, property);
                    }

                    expectedOrder = GetNextExpectedOrder(expectedOrder, parentOrders);
                }
            }
        }

        /// <summary>
        /// A property counts as computed when its getter reads no instance field declared on the
        /// property's own type. Fields of base types or other types, static fields and constants do
        /// not count. For example, "=&gt; First + Last", built from other properties, is computed,
        /// while "=&gt; _name" is not. It returns false when the getter has no source or gives no
        /// operation, as for an auto-property's bare get accessor, so auto-properties still need
        /// DataMember.
        /// </summary>
        private static bool IsPropertyComputed(SemanticModel semanticModel, IPropertySymbol propertySymbol, CancellationToken cancellationToken)
        {
            SyntaxReference getterReference = propertySymbol.GetMethod?.DeclaringSyntaxReferences.SingleOrDefault();

            if (getterReference == null)
            {
                return false;
            }

            // The getter may stand in another part of a partial type, so the model of its own tree
            // is used; the compiler hands analyzers cached models.
            var getterSyntax = getterReference.GetSyntax(cancellationToken);
#pragma warning disable RS1030
            var getterOperation = semanticModel.Compilation.GetSemanticModel(getterSyntax.SyntaxTree).GetOperation(getterSyntax, cancellationToken);
#pragma warning restore RS1030

            if (getterOperation == null)
            {
                return false;
            }

            foreach (var reference in getterOperation.DescendantsAndSelf().OfType<IFieldReferenceOperation>())
            {
                if (SymbolEqualityComparer.Default.Equals(reference.Member.ContainingType, propertySymbol.ContainingType) &&
                    !(reference.Member is IFieldSymbol f && (f.IsConst || reference.Member.IsStatic)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true once any constructor that has parameters and a single declaration assigns
        /// every given property. If the list is empty, the first such constructor succeeds.
        /// </summary>
        private static bool CheckAllConstructors(SemanticModel semanticModel, INamedTypeSymbol typeDeclaration, List<IPropertySymbol> properties)
        {
            foreach (var constructor in typeDeclaration.Constructors)
            {
                if (constructor.Parameters.Length == 0 || constructor.DeclaringSyntaxReferences.Length != 1)
                {
                    continue;
                }
                // A fresh copy for each constructor, so every candidate constructor must assign
                // the whole list by itself.
                List<IPropertySymbol> left = properties.ToList();
                var constructorDeclaration = constructor.DeclaringSyntaxReferences[0].GetSyntax() as ConstructorDeclarationSyntax;
                if(constructorDeclaration?.Body != null)
                {
                    // Only top-level assignment statements are inspected; assignments inside
                    // nested blocks or conditions are not seen. The left side is resolved
                    // semantically, so both "X = x" and "this.X = x" are recognised.
                    foreach (var expression in constructorDeclaration.Body.Statements.OfType<ExpressionStatementSyntax>().Select(e => e.Expression).OfType<AssignmentExpressionSyntax>())
                    {
                        var leftSymbolInfo = semanticModel.GetSymbolInfo(expression.Left);
                        if (leftSymbolInfo.Symbol is IPropertySymbol property)
                        {
                            left.Remove(property);
                        }
                    }
                }
                else if (constructorDeclaration?.ExpressionBody != null)
                {
                    if(constructorDeclaration.ExpressionBody.Expression is AssignmentExpressionSyntax expression)
                    {
                        if (expression.Left is TupleExpressionSyntax leftTuple)
                        {                            
                            foreach (var argument in leftTuple.Arguments)
                            {
                                // Matching here is by text, so a tuple element counts only when it
                                // is exactly the property's name: "(X, Y) = (x, y)" removes X and
                                // Y, but "this.X" removes nothing.
                                left.RemoveAll(p => p.Name.Equals(argument.ToString()));
                            }
                        }
                        else
                        {
                            // Any other expression body makes the whole constructor count as a
                            // non-match.
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                if(left.Count == 0)
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Reports at the symbol's first declaration and uses its name as the message argument.
        /// </summary>
        private static void Report(CustomDiagnosticAnalysisReportContext context, AnalyzerMessageData messageData, ISymbol symbol)
        {
            Report(context, messageData, symbol.DeclaringSyntaxReferences.First().GetSyntax(), symbol.Name);
        }

        /// <summary>
        /// Used when the message argument is something other than the symbol's name, such as an
        /// Order value.
        /// </summary>
        private static void Report(CustomDiagnosticAnalysisReportContext context, AnalyzerMessageData messageData, ISymbol symbol, params object[] parameters)
        {
            Report(context, messageData, symbol.DeclaringSyntaxReferences.First().GetSyntax(), parameters);
        }

        /// <summary>
        /// Only adds the diagnostic to the collector; nothing reaches Roslyn until ReportAll.
        /// </summary>
        private static void Report(CustomDiagnosticAnalysisReportContext context, AnalyzerMessageData messageData, SyntaxNode node, params object[] parameters)
        {
            context.AddReport(messageData.DiagnosticDescriptor, node.GetLocation(), parameters);
        }
    }

}
