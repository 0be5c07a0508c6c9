/*
 * Accepted and rejected inputs for the comparison, validation and string-extraction helpers, one
 * boundary per assertion. The cases cover range checks, number parsing, ports, URLs, mail
 * addresses, mobile numbers, IP addresses, OIDs and bracketed text.
 */
using System.Collections.Generic;
using TorveTia.ValraDex.Compare;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class CompareTests
    {
        [Fact]
        public void NumbersRangesAndPorts()
        {
            // The lower bound counts as inside: 5 passes for the range 5..10, while 11 fails.
            Assert.True(CompareFunctions.isBetween(5, 5, 10));
            Assert.False(CompareFunctions.isBetween(11, 5, 10));
            Assert.True(CompareFunctions.IsInteger("12"));
            Assert.False(CompareFunctions.isInt32("1.5"));
            // The number is formatted with the current culture, so the check holds whatever
            // decimal separator the machine uses.
            Assert.True(CompareFunctions.IsNumeric(1.5.ToString()));
            Assert.False(CompareFunctions.isDateTime("not a date"));
            Assert.True(ValidationFunctions.isValidPort("65535"));
            Assert.False(ValidationFunctions.isValidPort("http"));
            // Port 0 fails as a number, and "http" fails as text.
            Assert.False(ValidationFunctions.isValidPort(0));
        }

        [Fact]
        public void ValidationOfUrlsMailsNumbersAddressesAndOids()
        {
            Assert.True(ValidationFunctions.isValidUrl("http://host/path"));
            Assert.False(ValidationFunctions.isValidUrl("/relative"));
            // With both extra flags set, the explicit port 8080 decides between the accepted URL
            // and the rejected one.
            Assert.True(ValidationFunctions.isValidUrl("http://host:8080/", true, true));
            Assert.False(ValidationFunctions.isValidUrl("http://host/", true, true));
            Assert.True(ValidationFunctions.IsValidEmail("first.last@example.org"));
            Assert.False(ValidationFunctions.IsValidEmail("no-at-sign.example.org"));
            Assert.True(ValidationFunctions.IsValidMobileNumber("+41791234567"));
            // A number without a leading + is rejected. The second argument 3 lets the short
            // "+123" pass.
            Assert.False(ValidationFunctions.IsValidMobileNumber("0791234567"));
            Assert.True(ValidationFunctions.IsValidMobileNumber("+123", 3));
            // isValidIpAddress is an instance method. A host part of 0 and an octet of 300 are
            // both rejected.
            Assert.Equal(true, new ValidationFunctions().isValidIpAddress("192.168.1.10"));
            Assert.Equal(false, new ValidationFunctions().isValidIpAddress("192.168.1.0"));
            Assert.Equal(false, new ValidationFunctions().isValidIpAddress("300.1.1.1"));
            Assert.True(ValidationFunctions.IsValidOID("1.2.840.113556"));
            // Two arcs, as in "1.2", are not enough for a valid OID.
            Assert.False(ValidationFunctions.IsValidOID("1.2"));
        }

        [Fact]
        public void ExtractorsFindAndReplaceAttributesAndBracketedText()
        {
            Assert.Equal("<a href=\"new\" id=\"x\">", StringExtractors.ReplaceAttributeValue("<a href=\"old\" id=\"x\">", "href", "new"));
            Assert.Equal(new List<string> { "b", "d" }, StringExtractors.GetQuotedString("a(b)c(d)", "("));
            // The flag chooses what is replaced. True replaces each whole "(b)" including the
            // brackets. False keeps the brackets, fills only non-empty ones with "?", and leaves
            // "()" as it is.
            Assert.Equal("a?c?", StringExtractors.ReplaceQuotedStrings("a(b)c(d)", "(", "?", true));
            Assert.Null(StringExtractors.ReplaceQuotedStrings(null, "(", "?", true));
            Assert.Equal("a()b(?)", StringExtractors.ReplaceQuotedStrings("a()b(c)", "(", "?", false));
        }
    }
}
