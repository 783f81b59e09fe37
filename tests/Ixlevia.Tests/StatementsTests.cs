/*
 * Tests the condition and statement elements: boolean, string, date, time span, number, object,
 * orientation and designer-mode conditions; the And, Or, Not and Xor combinators; and If with
 * Statement, which pick a Then or Else value from their conditions. The tests set values and read
 * Result or Content. Several change a value afterwards to show the result recomputes without
 * another ComputeResult call. The assembly-wide attribute turns off parallel test runs, and the
 * tests across the assembly drive the one shared Host.
 */
using System;
using NorleZo.Controls.Statements;
using Windows.Graphics.Display;
using WindowsStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlevia.Tests
{
    public class StatementsTests
    {
        /// <summary>
        /// Compares the value with true, so Result equals the value given. Changing Value1 later
        /// flips it.
        /// </summary>
        private static BooleanCondition Bool(bool value) => new BooleanCondition { Value1 = value, Value2 = true };

        /// <summary>
        /// ComputeResult runs once after all children are added, so Result is ready when the
        /// element is returned.
        /// </summary>
        private static T With<T>(T element, params ConditionElement[] conditions) where T : LogicalElement
        {
            foreach (var condition in conditions)
                element.Conditions.Add(condition);
            element.ComputeResult();
            return element;
        }

        [Fact]
        public void Statement_shows_the_result_of_its_if_and_follows_a_condition()
        {
            // Linz starts with li only when case is ignored, and ignoring case is the default.
            var city = new StringCondition { Value1 = "Linz", Value2 = "li", Operator = StringCondition.Operators.StartsWith };
            var @if = new If { Then = "then", Else = "else" };
            @if.Conditions.Add(With(new And(), Bool(true), city));
            // Content shows the If's branch. Changing the city prefix to wi switches it to Else
            // without touching the If or the Statement.
            var statement = new Statement { ResultObject = @if };

            Assert.Equal("then", statement.Content);
            city.Value2 = "wi";
            Assert.Equal("else", statement.Content);
        }

        [Fact]
        public void Logical_elements_combine_their_children()
        {
            Assert.True(With(new And(), Bool(true), Bool(true)).Result);
            Assert.False(With(new And(), Bool(true), Bool(false)).Result);
            Assert.True(With(new Or(), Bool(false), Bool(true)).Result);
            Assert.False(With(new Or(), Bool(false), Bool(false)).Result);
            // Not acts here like a negated Or: false and false give true, false and true give
            // false.
            Assert.True(With(new Not(), Bool(false), Bool(false)).Result);
            Assert.False(With(new Not(), Bool(false), Bool(true)).Result);
            Assert.True(With(new Xor(), Bool(true), Bool(false)).Result);
            Assert.False(With(new Xor(), Bool(true), Bool(true)).Result);
            // IsInverted negates the And: true and false give false, which is inverted to true.
            Assert.True(With(new And { IsInverted = true }, Bool(true), Bool(false)).Result);

            // Changing a child after the Or was built recomputes the Or's result.
            var child = Bool(false);
            var or = With(new Or(), Bool(false), child);
            child.Value1 = true;
            Assert.True(or.Result);
        }

        [Fact]
        public void If_unwraps_a_nested_if_and_swaps_when_inverted()
        {
            var inner = new If { Then = "inner then", Else = "inner else" };
            inner.Conditions.Add(Bool(false));
            // The outer Then is itself an If. With the outer condition true, Content shows the
            // inner If's result, Else here because its condition is false.
            var outer = new If { Then = inner, Else = "outer else" };
            outer.Conditions.Add(Bool(true));
            var statement = new Statement { ResultObject = outer };
            Assert.Equal("inner else", statement.Content);

            // Inverting swaps the outer branches, so Else shows. Later edits to Else reach
            // Content, including null.
            outer.IsInverted = true;
            Assert.Equal("outer else", statement.Content);
            outer.Else = "new else";
            Assert.Equal("new else", statement.Content);
            outer.Else = null;
            Assert.Null(statement.Content);
        }

        [Fact]
        public void Removing_a_condition_recomputes_and_the_last_one_throws_nothing()
        {
            BooleanCondition falseOne = Bool(false), trueOne = Bool(true);
            var and = With(new And(), falseOne, trueOne);
            Assert.False(and.Result);
            // Removing the false child leaves the And true. Removing the last child only has to
            // not throw.
            and.Conditions.Remove(falseOne);
            Assert.True(and.Result);
            and.Conditions.Remove(trueOne);

            var @if = new If { Then = "then", Else = "else" };
            @if.Conditions.Add(falseOne);
            @if.Conditions.Add(trueOne);
            // ComputeResult runs once after both conditions are added. After that, each removal
            // recomputes on its own, and removing the last one must not throw.
            @if.ComputeResult();
            Assert.Equal("else", @if.Result);
            @if.Conditions.Remove(falseOne);
            Assert.Equal("then", @if.Result);
            @if.Conditions.Remove(trueOne);
        }

        [Fact]
        public void String_condition_operators_case_and_nulls()
        {
            // Builds a string condition that ignores case unless told otherwise.
            StringCondition S(string a, string b, StringCondition.Operators op, bool caseSensitive = false)
                => new StringCondition { Value1 = a, Value2 = b, Operator = op, IsCaseSensitive = caseSensitive };

            Assert.True(S("Hello", "HE", StringCondition.Operators.StartsWith).Result);
            Assert.False(S("Hello", "HE", StringCondition.Operators.StartsWith, caseSensitive: true).Result);
            Assert.True(S("Hello", "He", StringCondition.Operators.StartsWith, caseSensitive: true).Result);
            Assert.True(S("Hello", "LLO", StringCondition.Operators.EndsWith).Result);
            Assert.True(S("Hello", "ELL", StringCondition.Operators.Contains).Result);
            Assert.False(S("Hello", "ELL", StringCondition.Operators.Contains, caseSensitive: true).Result);
            Assert.True(S("hello", "HELLO", StringCondition.Operators.Equal).Result);
            Assert.True(S("hello", "HELLO", StringCondition.Operators.Different, caseSensitive: true).Result);
            // RegEx honours the case flag: when case is ignored, the lower-case class matches
            // HELLO.
            Assert.True(S("Hello", "^[A-Z][a-z]+$", StringCondition.Operators.RegEx, caseSensitive: true).Result);
            Assert.True(S("HELLO", "^[a-z]+$", StringCondition.Operators.RegEx).Result);
            // Two nulls are equal, but null doesn't equal the empty string and contains nothing.
            Assert.True(S(null, null, StringCondition.Operators.Equal).Result);
            Assert.False(S(null, "", StringCondition.Operators.Equal).Result);
            Assert.False(S(null, "a", StringCondition.Operators.Contains).Result);
        }

        [Fact]
        public void Comparisons_cut_both_values_to_the_precision()
        {
            var morning = new DateTime(2024, 3, 1, 10, 15, 0);
            var noon = new DateTime(2024, 3, 1, 10, 45, 0);
            // 10:15 and 10:45 match at hour precision but differ at minute precision, where Lesser
            // then holds.
            var date = new DateTimeCondition { Value1 = morning, Value2 = noon, Comparison = DateTimeCondition.Comparisons.YearMonthDayHour };
            Assert.True(date.Result);
            date.Comparison = DateTimeCondition.Comparisons.YearMonthDayHourMinute;
            Assert.False(date.Result);
            date.Operator = DateTimeCondition.Operators.Lesser;
            Assert.True(date.Result);

            // The values are one day apart but in the same month, so YearMonth precision treats
            // them as equal.
            var offset = new DateTimeOffsetCondition { Value1 = new DateTimeOffset(morning), Value2 = new DateTimeOffset(noon.AddDays(1)), Comparison = DateTimeOffsetCondition.Comparisons.YearMonth };
            Assert.True(offset.Result);

            // 1 day 10:05 and 1 day 10:59 match at DayHour. At Ticks precision the first is not
            // greater than the second.
            var span = new TimeSpanCondition { Value1 = new TimeSpan(1, 10, 5, 0), Value2 = new TimeSpan(1, 10, 59, 0), Comparison = TimeSpanCondition.Comparisons.DayHour };
            Assert.True(span.Result);
            span.Operator = TimeSpanCondition.Operators.Greater;
            span.Comparison = TimeSpanCondition.Comparisons.Ticks;
            Assert.False(span.Result);

            // Two nulls compare equal. Null against a value does not, so Different holds.
            var nullable = new NullableDateTimeCondition { Value1 = null, Value2 = null };
            Assert.True(nullable.Result);
            nullable.Value2 = morning;
            Assert.False(nullable.Result);
            nullable.Operator = NullableDateTimeCondition.Operators.Different;
            Assert.True(nullable.Result);
        }

        [Fact]
        public void Double_object_and_orientation_conditions()
        {
            // 1.5 is at most 2, so the condition holds. Raising Value1 to 2.5 makes it false.
            var number = new DoubleCondition { Value1 = 1.5, Value2 = 2, Operator = DoubleCondition.Operators.LowerEqual };
            Assert.True(number.Result);
            number.Value1 = 2.5;
            Assert.False(number.Result);

            // By default the objects are compared by reference, so two separately boxed 42s
            // differ. EqualMethod compares with Equals, and then they match.
            var byReference = new ObjectCondition { Value1 = 42, Value2 = 42 };
            Assert.False(byReference.Result);
            var byEquals = new ObjectCondition { EqualityType = ObjectCondition.EqualityTypes.EqualMethod };
            byEquals.Value1 = 42;
            byEquals.Value2 = 42;
            Assert.True(byEquals.Result);

            // After Host is reset the orientation doesn't count as landscape. Setting
            // LandscapeFlipped makes the same condition true.
            Host.Reset(System.IO.Path.GetTempPath());
            var landscape = new ScreenOrientationCondition { Orientation = ScreenOrientationCondition.Orientations.IsLandscape };
            Assert.False(landscape.Result);
            Host.Orientation = DisplayOrientations.LandscapeFlipped;
            Assert.True(landscape.Result);
            // Outside a designer, the designer-mode condition is false.
            Assert.False(new IsDesignerModeCondition().Result);
        }
    }
}
