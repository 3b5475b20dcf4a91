/*
 * Each test compiles one or more snippets through AnalyzerRunner and compares the full, ordered
 * list of analyzer messages, so an extra or a missing diagnostic fails it. The last test runs the
 * BP006 fix instead and checks the rewritten attribute text. BP007 precedes its type's issues in
 * every expected list even though its id sorts after BP002, so its location must start before
 * theirs.
 */
using System.Threading.Tasks;
using Xunit;

namespace Sellerix.ByteParser.Analyzer.Tests
{
    /// <summary>
    /// One test a rule of the analyzers and the BP006 fix, each on a snippet of its own.
    /// </summary>
    public class AnalyzerTests
    {
        /// <summary>
        /// Prepended to each snippet so that DataMember and IBaseDTO resolve against the referenced
        /// serializer assembly.
        /// </summary>
        const string Usings = "using Sellerix.ByteParser.Attributes;\n";

        [Fact]
        public void MissingDataMemberIsReportedOnStoredPropertiesOnly()
        {
            var diagnostics = AnalyzerRunner.Analyze(Usings + @"
abstract class Dto : IBaseDTO
{
    const int Max = 3;
    static int _shared;
    int _count;
    public int Stored { get; set; }
    public int Backed => _count;
    public abstract int Abstract { get; }
    public int Computed => Max + _shared;
}");
            // Stored and Backed are reported. Abstract has no body and Computed reads only a const
            // and a static field, so neither counts as stored state. Two issues on Dto add the
            // BP007 entry.
            Assert.Equal(new[]
            {
                "BP007 Type 'Dto' has multiple design issues",
                "BP002 Property 'Stored' doesn't have DataMemberAttribute",
                "BP002 Property 'Backed' doesn't have DataMemberAttribute",
            }, diagnostics);
        }

        [Fact]
        public void PartialTypeIsCheckedAcrossFiles()
        {
            // The second source is parsed as File1.cs, so its diagnostics sort after those of the
            // first file.
            var diagnostics = AnalyzerRunner.Analyze(Usings + @"
partial class Dto : IBaseDTO
{
    [DataMember(Order = 0)] public int A { get; set; }
}", @"
partial class Dto
{
    int _count;
    public int Count => _count;
    public int Twice => 2;
}");
            // Count is flagged even though its file omits IBaseDTO, because both partial
            // declarations form one type. A single issue brings no BP007.
            Assert.Equal(new[] { "BP002 Property 'Count' doesn't have DataMemberAttribute" }, diagnostics);
        }

        [Fact]
        public void DataMemberWithoutNamedOrderIsReported()
        {
            var diagnostics = AnalyzerRunner.Analyze(Usings + @"
class Dto : IBaseDTO
{
    [DataMember] public int Value { get; set; }
}");
            // A bare [DataMember] counts as missing Order, and this message names no property.
            Assert.Equal(new[] { "BP001 Property should have Order" }, diagnostics);
        }

        [Fact]
        public void DataMemberWithoutGetterOrSetterIsReported()
        {
            var diagnostics = AnalyzerRunner.Analyze(Usings + @"
class Dto : IBaseDTO
{
    [DataMember(Order = 0)] public int SetOnly { set { } }
    [DataMember(Order = 1)] public int GetOnly { get; }
}");
            // SetOnly lacks a getter (BP005) and GetOnly lacks a setter (BP003).
            Assert.Equal(new[]
            {
                "BP007 Type 'Dto' has multiple design issues",
                "BP005 Property 'SetOnly' should have getter",
                "BP003 Property 'GetOnly' should have setter",
            }, diagnostics);
        }

        [Fact]
        public void StructMembersMustBeRequired()
        {
            var diagnostics = AnalyzerRunner.Analyze(Usings + @"
struct Point : IBaseDTO
{
    [DataMember(Order = 0)] public int X { get; set; }
    [DataMember(Order = 1, IsRequired = false)] public int Y { get; set; }
    [DataMember(Order = 2, IsRequired = true)] public int Z { get; set; }
}
class Box : IBaseDTO
{
    [DataMember(Order = 0)] public int X { get; set; }
}");
            // Both a missing IsRequired and IsRequired = false are reported; Z passes, and the
            // class Box is exempt.
            Assert.Equal(new[]
            {
                "BP007 Type 'Point' has multiple design issues",
                "BP006 Property 'X' of a struct should have IsRequired = true",
                "BP006 Property 'Y' of a struct should have IsRequired = true",
            }, diagnostics);
        }

        [Fact]
        public void OrdersMustBeUniqueInSequenceAndFreeInBaseTypes()
        {
            var diagnostics = AnalyzerRunner.Analyze(Usings + @"
class Base
{
    [DataMember(Order = 0)] public int A { get; set; }
    [DataMember(Order = 2)] public int B { get; set; }
}
class Derived : Base, IBaseDTO
{
    [DataMember(Order = 1)] public int C { get; set; }
    [DataMember(Order = 3)] public int D { get; set; }
}
class Clash : Base, IBaseDTO
{
    [DataMember(Order = 2)] public int E { get; set; }
}
class Shared : IBaseDTO
{
    [DataMember(Order = 0)] public int F { get; set; }
    [DataMember(Order = 0)] public int G { get; set; }
}
class Gap : IBaseDTO
{
    [DataMember(Order = 1)] public int H { get; set; }
}
abstract class AbstractGap : IBaseDTO
{
    [DataMember(Order = 1)] public int I { get; set; }
}");
            // Derived fills 0..3 together with its base (A 0, C 1, B 2, D 3), so nothing is
            // reported for it. Clash reuses Base's 2 (BP009), and Shared's duplicate 0 flags both
            // members. Gap starts at 1 and skips 0 (BP008), while the same shape in an abstract
            // type passes.
            Assert.Equal(new[]
            {
                "BP009 Order 2 is already used by a base type",
                "BP007 Type 'Shared' has multiple design issues",
                "BP004 Order of 'F' property is duplicated",
                "BP004 Order of 'G' property is duplicated",
                "BP008 Order of 'H' property is not the next expected one",
            }, diagnostics);
        }

        [Fact]
        public void DataMemberFieldsAreReported()
        {
            var diagnostics = AnalyzerRunner.Analyze(Usings + @"
class Dto : IBaseDTO
{
    [DataMember(Order = 0)] public int X;
    public int Unmarked;
}
record Message : IBaseDTO
{
    [DataMember(Order = 0)] public int Y;
}
struct Point : IBaseDTO
{
    [DataMember(Order = 0)] public int Z;
}");
            // A marked field is reported in a class, a record and a struct alike, and the struct
            // field draws no BP006. The unmarked field draws nothing.
            Assert.Equal(new[]
            {
                "BP010 Field 'X' will not be serialized. Fields serialization doesn't supported",
                "BP010 Field 'Y' will not be serialized. Fields serialization doesn't supported",
                "BP010 Field 'Z' will not be serialized. Fields serialization doesn't supported",
            }, diagnostics);
        }

        [Fact]
        public void OnlyIBaseDtoImplementersAreChecked()
        {
            // Plain also holds a marked field, which shows that BP010 applies only inside checked
            // types.
            var diagnostics = AnalyzerRunner.Analyze(Usings + @"
interface IMessage : IBaseDTO { }
class Plain
{
    public int A { get; set; }
    [DataMember] public int B;
}
class ViaInterface : IMessage
{
    public int C { get; set; }
}
class Root : IBaseDTO { }
class ViaBase : Root
{
    public int D { get; set; }
}");
            // Plain is skipped. C and D are checked because IBaseDTO arrives through a derived
            // interface and through a base class.
            Assert.Equal(new[]
            {
                "BP002 Property 'C' doesn't have DataMemberAttribute",
                "BP002 Property 'D' doesn't have DataMemberAttribute",
            }, diagnostics);
        }

        [Fact]
        public void MultipleIssuesOnOneTypeAreGrouped()
        {
            var diagnostics = AnalyzerRunner.Analyze(Usings + @"
class Two : IBaseDTO
{
    public int A { get; set; }
    public int B { get; set; }
}
class One : IBaseDTO
{
    public int C { get; set; }
}");
            // Only Two, with two issues, gets BP007; One's single issue stands alone.
            Assert.Equal(new[]
            {
                "BP007 Type 'Two' has multiple design issues",
                "BP002 Property 'A' doesn't have DataMemberAttribute",
                "BP002 Property 'B' doesn't have DataMemberAttribute",
                "BP002 Property 'C' doesn't have DataMemberAttribute",
            }, diagnostics);
        }

        /// <summary>
        /// Covers both paths of the fix: appending IsRequired after Order, and replacing an
        /// existing false.
        /// </summary>
        [Theory]
        [InlineData("[DataMember(Order = 0)]")]
        [InlineData("[DataMember(Order = 0, IsRequired = false)]")]
        public async Task RequiredFixSetsIsRequired(string attribute)
        {
            var fixedSource = await AnalyzerRunner.FixRequired(Usings + @"
struct Point : IBaseDTO
{
    " + attribute + @" public int X { get; set; }
}");
            // The exact text also checks the ", " separator and the spacing that the formatter
            // produces.
            Assert.Contains("[DataMember(Order = 0, IsRequired = true)] public int X", fixedSource);
        }
    }
}
