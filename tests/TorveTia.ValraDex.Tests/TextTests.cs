/*
 * Checks the text and conversion helpers through their results on edge cases: indexes past the end
 * or below zero, missing patterns, null and empty input, and bad input. Each test calls the
 * helpers directly and works on its own inputs, so the tests share no state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TorveTia.ValraDex.Conversion;
using TorveTia.ValraDex.Text;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class TextTests
    {
        [Fact]
        public void CuttingAndSubstringsClampTheirIndexes()
        {
            // Left clamps a count past the end to the whole text, and a negative count gives null.
            Assert.Equal("ab", TextFunctions.Left("abc", 2));
            Assert.Equal("abc", TextFunctions.Left("abc", 9));
            Assert.Null(TextFunctions.Left("abc", -1));
            Assert.Equal("bc", TextFunctions.Right("abc", 2));
            // LeftCut drops the first n characters and RightCut the last n; cutting more than the
            // length leaves "".
            Assert.Equal("", TextFunctions.LeftCut("abc", 5));
            Assert.Equal("abcd", TextFunctions.RightCut("abcdef", 2));
            // A length past the end is clamped, so "abc" from 1 for 10 gives "bc".
            Assert.Equal("bc", TextFunctions.Substring("abc", 1, 10));
            // SubstringJava takes begin and end indexes, so 2 to 4 gives "cd", and an end before
            // the begin gives "".
            Assert.Equal("cd", TextFunctions.SubstringJava("abcdef", 2, 4));
            Assert.Equal("", TextFunctions.SubstringJava("abcdef", 4, 2));
            // A negative index inserts at the start, and a null source gives just the inserted
            // text.
            Assert.Equal("xabc", TextFunctions.InsertSave("abc", -3, "x"));
            Assert.Equal("v", TextFunctions.InsertSave(null, 2, "v"));
            // Pieces of three characters, with the rest in a shorter last piece.
            Assert.Equal(new[] { "abc", "def", "g" }, TextFunctions.SplitStringIntoSetOfGivenLength("abcdefg", 3));
            Assert.Equal(new[] { "abc", "def", "g" }, "abcdefg".SplitStringByLength(3).ToArray());
            // Repeats "ab" and cuts the result to five characters.
            Assert.Equal("ababa", TextFunctions.MultiplyStringToLength("ab", 5));
            Assert.Equal("cba", "abc".Reverse());
        }

        [Fact]
        public void Base64RoundTripsAndRejectsBadInput()
        {
            Assert.Equal("Grüße", TextFunctions.Base64Decode(TextFunctions.Base64Encode("Grüße")));
            // Bad input is wrapped in a plain Exception whose message starts with a fixed prefix.
            Exception ex = Assert.Throws<Exception>(() => TextFunctions.Base64Decode("%%%"));
            Assert.StartsWith("Error in base64Decode", ex.Message);
        }

        [Fact]
        public void QuotingPrefixesAndSuffixes()
        {
            // A closing bracket is paired with its opening one, while a quote sign is used on both
            // sides.
            Assert.Equal("[x]", TextFunctions.QuoteString("x", "]"));
            Assert.Equal("'x'", TextFunctions.QuoteString("x", "'"));
            // With case ignored the prefix is removed as often as it repeats, "MyMy" going twice;
            // with case kept "my" does not match.
            Assert.Equal("Test", "MyMyTest".removeBeginningString("my", true));
            Assert.Equal("MyMyTest", "MyMyTest".removeBeginningString("my", false));
            Assert.Equal("Test", "TestStringString".removeEndingString("String", false));
            // An empty suffix leaves the text unchanged.
            Assert.Equal("abc", "abc".removeEndingString("", false));
        }

        [Fact]
        public void SearchesFindPatternsInOrder()
        {
            // Patterns are tried in list order, so "c" at 2 wins although "a" lies earlier at 0.
            Assert.Equal(2, TextFunctions.IndexOfAny("abc", new[] { "c", "a" }, StringComparison.Ordinal));
            // "=" must be found and then ";" after it; true gives the start of the last pattern,
            // 3, and false the index just past it, 4.
            Assert.Equal(3, TextFunctions.GetLastIndexOfStringOrder("a=b;c", 0, StringComparison.Ordinal, true, "=", ";"));
            Assert.Equal(4, TextFunctions.GetLastIndexOfStringOrder("a=b;c", 0, StringComparison.Ordinal, false, "=", ";"));
            // When the second pattern is missing the result is -1.
            Assert.Equal(-1, TextFunctions.GetLastIndexOfStringOrder("a=b", 0, StringComparison.Ordinal, true, "=", ";"));
            Assert.Equal(2, TextFunctions.GetFirstIndexOfStringOrder("ab==c", 0, StringComparison.Ordinal, true, "=="));
            Assert.Equal(4, TextFunctions.GetFirstIndexOfStringOrder("ab==c", 0, StringComparison.Ordinal, false, "=="));
            Assert.True("Hello".Contains("ELL", StringComparison.OrdinalIgnoreCase));
            Assert.Equal(2, TextFunctions.CountCharOccurance("a,b,c", ','));
            // Replaces until nothing matches: "aaaa" becomes "aa", then "a".
            Assert.Equal("a", TextFunctions.ReplaceAll("aaaa", "aa", "a"));
            // The characters from index 1 up to but not including 3, "bc", become "XY".
            Assert.Equal("aXYde", TextFunctions.ReplaceWith("abcde", "XY", 1, 3));
        }

        [Fact]
        public void ModifyStringInsertsBeforeReplacesOrInsertsAfterTheFirstPatternFound()
        {
            String[] patterns = { "</body>", "</html>" };
            String page = "<html><body></body></html>";

            // Mode -1 inserts before the match, 0 replaces it and 1 inserts after it, using only
            // the first pattern in the list that is found, here "</body>".
            Assert.Equal("<html><body><p/></body></html>", TextFunctions.ModifyString(page, "<p/>", patterns, -1));
            Assert.Equal("<html><body><p/></html>", TextFunctions.ModifyString(page, "<p/>", patterns, 0));
            Assert.Equal("<html><body></body><p/></html>", TextFunctions.ModifyString(page, "<p/>", patterns, 1));
            // No pattern found leaves the text unchanged.
            Assert.Equal(page, TextFunctions.ModifyString(page, "<p/>", new[] { "<nothing>" }, 0));
            // Patterns match regardless of case, so "hello" finds "Hello".
            Assert.Equal("Hi Hello World", TextFunctions.ModifyString("Hello World", "Hi ", new[] { "hello" }, -1));
        }

        [Fact]
        public void GetLinesCountsTheLinesAroundTheCaret()
        {
            // Each line ends with a two-character break, so L1 starts at 0, L2 at 4, L3 at 8, L4
            // at 12 and L5 at 16.
            String content = "L1\r\nL2\r\nL3\r\nL4\r\nL5";

            // Offset 9 lies in L3, and the two counts are lines before and lines after it.
            Assert.Equal("L3", TextFunctions.GetLines(content, 9, 0, 0));
            Assert.Equal("L2\r\nL3\r\nL4", TextFunctions.GetLines(content, 9, 1, 1));
            // Offset 17 lies in L5, so one line before it gives L4 and L5.
            Assert.Equal("L4\r\nL5", TextFunctions.GetLines(content, 17, 1, 0));
            // Text without line breaks comes back whole.
            Assert.Equal("Hello", TextFunctions.GetLines("Hello", 2, 0, 0));
        }

        [Fact]
        public void EmptinessHelpers()
        {
            Assert.True(((String)null).isEmptyString());
            Assert.False(" ".isEmptyString());
            // Whitespace counts as empty only when the second argument is true, DBNull counts as
            // empty and the number 0 does not.
            Assert.True(TextFunctions.isEmptyString(" ", true));
            Assert.True(TextFunctions.isEmptyString((object)DBNull.Value));
            Assert.False(TextFunctions.isEmptyString((object)0));
            // Only "" becomes null; a space is kept.
            Assert.Null(TextFunctions.toNullIfEmpty(""));
            Assert.Equal(" ", TextFunctions.toNullIfEmpty(" "));
            Assert.Equal("", TextFunctions.toStringEmpty(null));
            Assert.True(TextFunctions.AtLeastOneIsNullOrEmpty("a", "", "c"));
            Assert.False(TextFunctions.AtLeastOneIsNullOrEmpty("a", "b"));
            // A null argument list counts as having an empty item.
            Assert.True(TextFunctions.AtLeastOneIsNullOrEmpty(null));
            Assert.True(TextFunctions.Equals(null, null, StringComparison.Ordinal));
            Assert.False(TextFunctions.Equals("a", null, StringComparison.Ordinal));
        }

        [Fact]
        public async Task RandomTextKeepsToItsAlphabetAndLength()
        {
            // Mode 1 gives upper case, 2 lower case and 0 both.
            Assert.Matches("^[A-Z]{20}$", TextFunctions.GetRandomString(20, 1));
            Assert.Matches("^[a-z]{20}$", TextFunctions.GetRandomString(20, 2));
            Assert.Matches("^[A-Za-z]{20}$", TextFunctions.GetRandomString(20, 0));
            Assert.Equal(16, TextFunctions.GetRandomByteArray(16).Length);

            Assert.Matches("^[0-9]{12}$", new RandomStringGenerator(12, 1, -1).Generate());
            Assert.Matches("^[a-z]{12}$", new RandomStringGenerator(12, -1, 1).Generate());
            // Runs with a ten-second limit, so a generation that never ends fails the test instead
            // of hanging it; the given letters come out in upper case.
            Task<String> lettersOnly = Task.Run(() => new RandomStringGenerator(20, "abcdef", "", 1, 0).Generate());
            Assert.Same(lettersOnly, await Task.WhenAny(lettersOnly, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.Matches("^[A-F]{20}$", await lettersOnly);
            // A length of 0 gives "".
            Assert.Equal("", new RandomStringGenerator(0).Generate());
            // Two hundred characters must hold an upper-case letter and a lower-case letter from b
            // to z.
            String mixed = new RandomStringGenerator(200, 0, 1).Generate();
            Assert.Matches("[A-Z]", mixed);
            Assert.Matches("[b-z]", mixed);
        }

        [Fact]
        public void ConversionsFallBackOrThrowAsTheirCallersNeed()
        {
            // The fallback applies only to null, not to "".
            Assert.Equal("fallback", ConversionFunctions.toString(null, "fallback"));
            Assert.Equal("", ConversionFunctions.toString("", "fallback"));
            Assert.Null(ConversionFunctions.toString(null));
            // Spaces around the number are allowed, while bad text or null gives the fallback; the
            // one-argument form throws FormatException instead.
            Assert.Equal(42, ConversionFunctions.toInt32(" 42 ", 0));
            Assert.Equal(-1, ConversionFunctions.toInt32("4x", -1));
            Assert.Equal(-1, ConversionFunctions.toInt32(null, -1));
            Assert.Equal(8, "8".toInt32());
            Assert.Throws<FormatException>(() => ConversionFunctions.toInt32("x"));
            // The text is made with the current culture's decimal sign, so the parse matches it.
            Assert.Equal(2.5, ConversionFunctions.toDouble(2.5.ToString(), 0));
            Assert.Equal(9.0, ConversionFunctions.toDouble("x", 9.0));
            // "1" and "True" read as true, "0" as false even with fallback true, and null gives
            // the fallback false.
            Assert.True(ConversionFunctions.toBoolean("1", 0, false));
            Assert.False(ConversionFunctions.toBoolean("0", 0, true));
            Assert.True(ConversionFunctions.toBoolean("True", 0, false));
            Assert.True(ConversionFunctions.toBoolean("yes", 0, true));
            Assert.False(ConversionFunctions.toBoolean(null, 0, false));
        }
    }
}
