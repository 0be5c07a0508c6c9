// Stand-in for the QR code library the program uses (see README): the white margin.
namespace TorveTia.QRCodeLibrary.Encoding.Windows.Render
{
    /// <summary>
    /// The width of the white margin around the code, in modules.
    /// </summary>
    public enum QuietZoneModules
    {
        Zero = 0,
        Two = 2,
        Four = 4
    }
}
