/*
 * Unit tests for AS_Data and its subclasses. They check how the typed getters read a value, and
 * that XML export and import keep large integers and doubles under a comma-decimal culture. They
 * also check how arithmetic and comparison operators take their behaviour from the left operand,
 * how AS_DynamicData.Update applies each action, and how AS_SystemData yields the current date,
 * time or a new GUID. Together they fix the conversion rules that any change to AS_Data has to
 * keep.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using AS_DynamicCellSUpervisorData;
using Xunit;

namespace AS_DynamicCellSUpervisorData.Tests
{
    public class DataTests
    {
        [Fact]
        public void TypedValuesAreReadFromTheStoredText()
        {
            // A long cast to string gives its digits, and each typed constructor reads back
            // through the matching getter.
            Assert.Equal("42", (string)new AS_Data(42L));
            Assert.Equal(2.5, new AS_Data(2.5).DoubleData);
            Assert.True(new AS_Data(true).BoolData);
            Assert.Equal('x', new AS_Data('x').CharData);
            // Text that does not parse as the requested number reads as 0 ("1.5" as IntData, "x"
            // as DoubleData), while BoolData and CharData throw FormatException for "1" and for
            // the two-character "ab".
            Assert.Equal(0, new AS_Data("1.5").IntData);
            Assert.Equal(0, new AS_Data("x").DoubleData);
            Assert.Throws<FormatException>(() => new AS_Data("1").BoolData);
            Assert.Throws<FormatException>(() => new AS_Data("ab").CharData);
        }

        [Fact]
        public void LargeIntegerAndDoubleRoundTripThroughXml()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes 2.5 as "2,5", so a round trip that used the current culture would break
            // here; the finally block restores the culture for the other tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                AS_State state = new AS_State("S");
                // 3000000000 is above Int32.MaxValue, and 12345678901234567 is above 2^53 and odd,
                // so a double cannot hold it exactly; both check that integers travel as 64-bit
                // values, including inside an AS_DynamicData.
                state.StageList.Add(new AS_EntryStage(new List<AS_Data> { new AS_Data("Big", 3000000000L, DCS_DataObjectType.PLC), new AS_Data("Rate", 2.5, DCS_DataObjectType.PLC), new AS_DynamicData(new AS_Data("Ticks", 12345678901234567L, DCS_DataObjectType.PLC), DCS_DataAction.INCREMENT) }));
                AS_StateMachine sm = new AS_StateMachine("M", "C1", "", new List<AS_State> { state });
                string errdesc = "";
                AS_StateMachine back = ImportExportHelper.ImportXmlFromString(ImportExportHelper.ExportXmlAsString(sm), ref errdesc);
                Assert.Equal("", errdesc);
                List<AS_Data> actions = ((AS_EntryStage)back.StateList[0].StageList[0]).ActionList;
                Assert.Equal(3000000000L, actions[0].IntData);
                Assert.Equal(2.5, actions[1].DoubleData);
                Assert.Equal(12345678901234567L, actions[2].IntData);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ArithmeticOperatorsChangeTheLeftOperand()
        {
            AS_Data i = new AS_Data(7L);
            // Binary + changes the left operand and returns that same object, so i goes from 7 to
            // 12, with the string "5" read as an integer.
            Assert.Same(i, i + new AS_Data("5"));
            Assert.Equal(12, i.IntData);
            Assert.Equal(9.5, (new AS_Data(10.0) - new AS_Data(0.5)).DoubleData);
            Assert.Equal("abcd", (new AS_Data("ab") + new AS_Data("cd")).StrData);
            // Chars add by code point: 'A' plus 2 gives 'C'.
            Assert.Equal('C', (new AS_Data('A') + new AS_Data((char)2)).CharData);
            // String minus leaves "ab" as it was, and boolean plus of true and false gives true.
            Assert.Equal("ab", (new AS_Data("ab") - new AS_Data("b")).StrData);
            Assert.True((new AS_Data(true) + new AS_Data(false)).BoolData);

            // An AS_Data with only StrData set takes the right operand's INTEGER type for both
            // operators: "10" - 3 gives "7" and "10" + 3 gives "13".
            AS_Data unknown = new AS_Data { StrData = "10" };
            unknown = unknown - new AS_Data(3L);
            Assert.Equal(DCS_DataType.INTEGER, unknown.Type);
            Assert.Equal("7", unknown.StrData);

            AS_Data plus = new AS_Data { StrData = "10" };
            plus = plus + new AS_Data(3L);
            Assert.Equal(DCS_DataType.INTEGER, plus.Type);
            Assert.Equal("13", plus.StrData);

            AS_Data y = new AS_Data(1L);
            // With a null left operand, + returns the right operand itself.
            Assert.Same(y, null + y);

            AS_Data c = new AS_Data('a');
            // ++ and -- move a char by one code point and a double by 1.0, so 1.5 becomes 0.5; on
            // a string they leave the text unchanged.
            c++;
            Assert.Equal('b', c.CharData);
            AS_Data d = new AS_Data(1.5);
            d--;
            Assert.Equal(0.5, d.DoubleData);
            AS_Data s = new AS_Data("s");
            s++;
            Assert.Equal("s", s.StrData);
        }

        [Fact]
        public void ComparisonOperatorsFollowTheLeftType()
        {
            // String == trims surrounding spaces but keeps case. Ordering is alphabetical rather
            // than by code value: 'a' is 97 and 'B' is 66, yet "apple" sorts before "Banana".
            Assert.True(new AS_Data(" Run ") == new AS_Data("Run"));
            Assert.True(new AS_Data("Run") != new AS_Data("run"));
            Assert.False(new AS_Data("apple") > new AS_Data("Banana"));
            Assert.True(new AS_Data("apple") < new AS_Data("Banana"));
            Assert.True(new AS_Data(5L) >= new AS_Data(5L));
            Assert.False(new AS_Data(6L) <= new AS_Data(5L));
            Assert.True(new AS_Data(2.5) > new AS_Data(2.25));
            Assert.True(new AS_Data('b') > new AS_Data('a'));
            Assert.True(new AS_Data(true) == new AS_Data(true));
            // Equal booleans compare equal, but true > false is false.
            Assert.False(new AS_Data(true) > new AS_Data(false));
            // An untyped left operand compares by the right operand's type, so "3" equals integer
            // 3, while two untyped values with the same text are not equal.
            Assert.True(new AS_Data { StrData = "3" } == new AS_Data(3L));
            Assert.False(new AS_Data { StrData = "a" } == new AS_Data { StrData = "a" });
            // Two nulls are equal, and a null on the right makes == and > false. Equals(object)
            // finds the string "4" equal to integer 4.
            Assert.True((AS_Data)null == (AS_Data)null);
            Assert.False(new AS_Data(1L) == null);
            Assert.False(new AS_Data(1L) > null);
            Assert.True(new AS_Data(4L).Equals((object)new AS_Data("4")));
        }

        /// <summary>
        /// Each row gives the action, the text expected after Update with source 9 on a destination
        /// holding 1, and the text expected with no source. PLUS_EQ gives 10 and MINUS_EQ gives 1 -
        /// 9 = -8. INCREMENT and DECREMENT ignore the source and give 2 and 0, and UNKNOWN keeps 1.
        /// </summary>
        [Theory]
        [InlineData(DCS_DataAction.ASSIGN, "9", "1")]
        [InlineData(DCS_DataAction.PLUS_EQ, "10", "1")]
        [InlineData(DCS_DataAction.MINUS_EQ, "-8", "1")]
        [InlineData(DCS_DataAction.INCREMENT, "2", "2")]
        [InlineData(DCS_DataAction.DECREMENT, "0", "0")]
        [InlineData(DCS_DataAction.UNKNOWN, "1", "1")]
        public void DynamicDataUpdateAppliesItsAction(DCS_DataAction action, string expected, string withoutSource)
        {
            AS_Data dest = new AS_Data("Count", 1L, DCS_DataObjectType.PLC);
            AS_DynamicData dyn = new AS_DynamicData(dest, new AS_Data(9L), action);
            Assert.True(dyn.Update());
            Assert.Equal(expected, dyn.StrData);
            // Update changes the wrapper's own value; the destination object passed in still reads
            // "1".
            Assert.Equal("1", dest.StrData);

            AS_DynamicData noSource = new AS_DynamicData(dest, action);
            Assert.True(noSource.Update());
            // Without a source, ASSIGN, PLUS_EQ and MINUS_EQ leave the value at 1.
            Assert.Equal(withoutSource, noSource.StrData);
        }

        [Fact]
        public void SystemDataGivesCurrentDateTimeAndGuid()
        {
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), new AS_SystemData(AS_SystemDataType.DATE, "yyyy-MM-dd").StrData);

            // The default constructor gives DATETIME in the yyMMddHHmmss format; parsing it back
            // with that format must land between -1 and 5 seconds of the test clock.
            AS_SystemData now = new AS_SystemData();
            Assert.Equal(AS_SystemDataType.DATETIME, now.SystemType);
            DateTime read = DateTime.ParseExact(now.StrData, "yyMMddHHmmss", CultureInfo.InvariantCulture);
            Assert.InRange((DateTime.Now - read).TotalSeconds, -1, 5);

            DateTime time = DateTime.ParseExact(new AS_SystemData(AS_SystemDataType.TIME, "yyyy-MM-dd HH:mm:ss").StrData, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange((DateTime.Now - time).TotalSeconds, -1, 5);

            AS_SystemData guid = new AS_SystemData(AS_SystemDataType.GUID);
            // Each read of StrData on a GUID item yields a fresh value, so two reads of the same
            // object differ.
            Assert.True(Guid.TryParse(guid.StrData, out Guid first));
            Assert.True(Guid.TryParse(guid.StrData, out Guid second));
            Assert.NotEqual(first, second);
        }
    }
}
