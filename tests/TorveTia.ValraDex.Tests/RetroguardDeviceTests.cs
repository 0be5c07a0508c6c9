using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorveTia.ValraDex.Development;
using TorveTia.ValraDex.Device;
using TorveTia.ValraDex.Device.Printers;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class RetroguardDeviceTests
    {
        /// <summary>
        /// Six map lines plus one option line. The read test expects five of them with default
        /// arguments and one with the flags false, true, false, so the defaults do not keep every
        /// directive.
        /// </summary>
        private const String Mapping =
            ".package_map com/acme a\n" +
            ".package_map com/acme/util b\n" +
            ".class_map com/acme/util/Tool c\n" +
            ".method_map com/acme/util/Tool/run ()V d\n" +
            ".method_map com/acme/util/Tool/run (I)V d\n" +
            ".field_map com/acme/util/Tool/count e\n" +
            ".option something\n";

        [Fact]
        public void RetroguardLinesAreParsedByTheirDirective()
        {
            RetroguardLine method = new RetroguardLine(".method_map com/acme/util/Tool/run ()V d");
            Assert.Equal(RetroguardLineTypes.MethodMap, method.Type);
            Assert.Equal("run", method.Name);
            Assert.Equal("()V", method.Signature);
            Assert.Equal("d", method.Obfuscated);
            Assert.Equal(".method_map", method.TypeName);
            Assert.True(method.Valid);

            // The directive is matched regardless of case.
            Assert.Equal(RetroguardLineTypes.FieldMap, new RetroguardLine(".FIELD_MAP a/b c").Type);
            // An unknown directive gives type Unknown, Valid false and a null TypeName, while a
            // line with too few tokens is also Unknown.
            RetroguardLine unknown = new RetroguardLine(".option x y");
            Assert.Equal(RetroguardLineTypes.Unknown, unknown.Type);
            Assert.False(unknown.Valid);
            Assert.Null(unknown.TypeName);
            Assert.Equal(RetroguardLineTypes.Unknown, new RetroguardLine("short").Type);
        }

        [Fact]
        public void MappingsAreReadAndObfuscatedNamesResolved()
        {
            List<RetroguardLine> lines = new List<RetroguardLine>();
            // The return value is the number of lines added to the list.
            Assert.Equal(5, DeRetroguardHelpers.readTextFileToList(Temp.NewFile("map.txt", Mapping), ref lines));
            List<RetroguardLine> classesOnly = new List<RetroguardLine>();
            Assert.Equal(1, DeRetroguardHelpers.readTextFileToList(Temp.NewFile("map.txt", Mapping), ref classesOnly, false, true, false));
            // A missing file gives 0 rather than an exception.
            Assert.Equal(0, DeRetroguardHelpers.readTextFileToList(Path.Combine(Temp.NewFolder(), "none.txt"), ref classesOnly));

            String package = null;
            RetroguardLine resolvedClass = null;
            // Trace of "a.b.c" under "com": a gives com/acme, b under it gives com/acme/util, and
            // c gives class Tool.
            DeRetroguardHelpers.resolve("com", "a.b.c", lines, ref package, ref resolvedClass);
            Assert.Equal("com/acme/util", package);
            Assert.Equal("com/acme/util/Tool", resolvedClass.Original);

            List<RetroguardLine> methods = null;
            // The trailing "d" names both run overloads, so both signatures come back in file
            // order.
            DeRetroguardHelpers.resolve("com", "a.b.c.d", lines, ref package, ref resolvedClass, ref methods);
            Assert.Equal(new[] { "()V", "(I)V" }, methods.Select(m => m.Signature));

            // "x" matches no package under com/acme, so the package stays at the last match with a
            // trailing slash, the class is an invalid line and the method list is empty rather
            // than null.
            DeRetroguardHelpers.resolve("com", "a.x.c.d", lines, ref package, ref resolvedClass, ref methods);
            Assert.Equal("com/acme/", package);
            Assert.False(resolvedClass.Valid);
            Assert.Empty(methods);
        }

        [Fact]
        public void OnlyPackagesUnderTheKnownBaseResolve()
        {
            List<RetroguardLine> lines = new[] { ".package_map com/shop a", ".package_map com/shopping b", ".package_map com/shop/cart a",
                ".package_map com/shop/till b", ".class_map com/shop/cart/Basket c" }.Select(l => new RetroguardLine(l)).ToList();

            String package = null;
            RetroguardLine resolvedClass = null;
            // Trace of "a.a.c": under com, a is com/shop and not com/shop/cart, which is also a
            // but lies under com/shop; then a under com/shop is com/shop/cart, and c is Basket.
            DeRetroguardHelpers.resolve("com", "a.a.c", lines, ref package, ref resolvedClass);
            Assert.Equal("com/shop/cart", package);
            Assert.Equal("com/shop/cart/Basket", resolvedClass.Original);
            // "b" under com/shop must give com/shop/till, not com/shopping, which is also b but
            // lies directly under com.
            Assert.Equal("com/shop/till", DeRetroguardHelpers.resolvePackage("com/shop", "b", lines).Original);
        }

        [Fact]
        public void DevicesListPrintersAndSerialPortsOfThisMachine()
        {
            Assert.NotNull(PrinterFunctions.GetPrintersLocals());
            Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), DeviceFunctions.GetCOMPorts());
            // An unknown printer and an unreachable directory on port 1 of the loopback address
            // must both end in an exception.
            Assert.ThrowsAny<Exception>(() => PrinterFunctions.GetPrinterProperty("no such printer", "Name"));
            Assert.ThrowsAny<Exception>(() => PrinterFunctions.GetPrintersFromActiveDirectory("LDAP://127.0.0.1:1/DC=example,DC=org"));
        }
    }
}
