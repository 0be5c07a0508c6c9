/*
 * Xunit facts that fix the exact results of the array, enum and math helpers for small literal
 * inputs. The private Colour enum gives the enum facts something to read. Red carries both a
 * description and a setting-key attribute, Green carries neither, and Blue has only a description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TorveTia.ValraDex.Configuration;
using TorveTia.ValraDex.Container;
using TorveTia.ValraDex.Mathematics;
using TorveTia.ValraDex.Types;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class ArrayEnumMathTests
    {
        private enum Colour
        {
            [Description("Red colour")]
            [SettingKeysAttr("red", "1", typeof(int))]
            Red,
            Green,
            [Description("Blue colour")]
            Blue
        }

        [Fact]
        public void ArraysJoinCutReadSafelyAndReduce()
        {
            Assert.Equal("a-b", ArrayHelpers.Join(new[] { "a", "b" }, "-", 0));
            Assert.Null(ArrayHelpers.Join(null, "-", 0));
            Assert.Equal(new[] { "b", "c" }, new[] { "a", "b", "c", "d" }.SubArray(1, 2));
            // GetSave returns the fallback when the index is past the end: index 3 on a
            // one-element array gives "z".
            Assert.Equal("z", ArrayHelpers.GetSave(new[] { "a" }, 3, "z"));
            // Reduce picks elements in the order of the index list: indices 2 and 0 over a, b, c
            // give c, a. An index beyond the list throws instead of being skipped.
            Assert.Equal(new List<string> { "c", "a" }, new List<string> { "a", "b", "c" }.Reduce(new List<int> { 2, 0 }));
            Assert.Throws<ArgumentOutOfRangeException>(() => new List<string> { "a" }.Reduce(new List<int> { 1 }));
        }

        [Fact]
        public void EnumsParseListAndDescribeTheirMembers()
        {
            // The lower-case "blue" still resolves to 2, Blue's position, so matching ignores case
            // here. An unknown name yields the passed default of -1.
            Assert.Equal(2, EnumFunctions.ParseEnum("blue", typeof(Colour), -1));
            Assert.Equal(-1, EnumFunctions.ParseEnum("purple", typeof(Colour), -1));
            Assert.Equal(new[] { Colour.Red, Colour.Green, Colour.Blue }, EnumFunctions.GetValues<Colour>().ToArray());
            Assert.Equal(new[] { "Red", "Green", "Blue" }, EnumFunctions.GetNames<Colour>());
            Assert.Equal("Red colour", Colour.Red.GetEnumDescription());
            Assert.Null(Colour.Green.GetEnumDescription());
            // Green has no Description, so GetEnumDescriptions leaves it out rather than adding a
            // null entry.
            Assert.Equal(new[] { "Red colour", "Blue colour" }, EnumFunctions.GetEnumDescriptions(typeof(Colour)));
            Assert.Equal("red", ((SettingKeysAttr)Colour.Red.GetAttr()).Key);
            Assert.Null(Colour.Green.GetAttr());
        }

        [Fact]
        public void MathematicsDrawsCyclesAndRounds()
        {
            // With the arguments 0, 0, 1, every one of 50 draws, cast to char, must be a letter.
            for (int i = 0; i < 50; i++)
                Assert.True(char.IsLetter((char)MathFunctions.GetRandomNumber(0, 0, 1)));
            // The range 3 to 5 is asserted to land in 3..4, so the upper bound is not reached.
            Assert.InRange(MathFunctions.GetRandomNumber(3, 5, 0), 3, 4);
            Assert.InRange(MathFunctions.GetRandomNumber(40), 0L, 999999999999999999L);
            Assert.Equal(8, MathFunctions.CycleDigit(3, 5, 1, 0));
            Assert.Equal(2, MathFunctions.CycleDigit("7", "5", 1, 1));
            // -2.7 gives -2 and 2.7 gives 2, so the fraction is dropped toward zero rather than
            // rounded to the nearest integer.
            Assert.Equal(-2, MathFunctions.RoundToLong(-2.7));
            Assert.Equal(2, MathFunctions.RoundToLong(2.7));
            // The round trip is compared to 9 decimal places because the radian conversion need
            // not return exactly 180.0.
            Assert.Equal(180.0, MathFunctions.ToDegree(MathFunctions.ToRadian(180.0)), 9);
        }
    }
}
