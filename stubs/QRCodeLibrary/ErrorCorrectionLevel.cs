// Stand-in for the QR code library the program uses (see README): the error correction levels.
namespace TorveTia.QRCodeLibrary.Encoding
{
    /// <summary>
    /// In rising order of redundancy, so the sorted order is L, M, Q, H.
    /// </summary>
    public enum ErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }
}
