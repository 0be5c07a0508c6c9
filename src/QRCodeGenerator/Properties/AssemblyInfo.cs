using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("QR-Code Generator")]
[assembly: AssemblyDescription("Creates the QR code of an OTP profile for the OTP Authenticator.")]
[assembly: AssemblyCompany("TorveTia")]
[assembly: AssemblyProduct("QR-Code Generator for OTP Authenticator")]
[assembly: AssemblyCopyright("Copyright © TorveTia 2026")]
[assembly: ComVisible(false)]

// The revision is the build number: the days since QRCodeGeneratorHelpers.ProductBuildStart, as
// the test button shows it.
[assembly: AssemblyVersion("1.0.0.135")]
[assembly: AssemblyFileVersion("1.0.0.135")]
