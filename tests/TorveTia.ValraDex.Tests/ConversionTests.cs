using TorveTia.ValraDex.Conversion;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void ToInt32UsesFallbackForBadText()
        {
            Assert.Equal(7, ConversionFunctions.toInt32("x", 7));
        }
    }
}
