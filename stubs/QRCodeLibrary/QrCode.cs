// Stand-in for the QR code library the program uses (see README): an encoded QR code.
using System;
using QRCoder;

namespace TorveTia.QRCodeLibrary.Encoding
{
    /// <summary>
    /// The module matrix of one encoded text, without quiet zone; true is a dark module.
    /// </summary>
    public class QrCode
    {
        public bool[,] Matrix { get; private set; }

        /// <summary>
        /// False until a text has been encoded.
        /// </summary>
        public bool isContainMatrix
        {
            get { return Matrix != null; }
        }

        public static QrCode Encode(String text, ErrorCorrectionLevel level)
        {
            QrCode qrCode = new QrCode();
            if (String.IsNullOrEmpty(text))
                return qrCode;

            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text, (QRCodeGenerator.ECCLevel)level, true))
            {
                // QRCoder adds its own quiet zone around the symbol of 17 + 4 * version modules.
                int size = 17 + 4 * data.Version;
                int offset = (data.ModuleMatrix.Count - size) / 2;
                qrCode.Matrix = new bool[size, size];
                for (int row = 0; row < size; row++)
                    for (int column = 0; column < size; column++)
                        qrCode.Matrix[row, column] = data.ModuleMatrix[row + offset][column + offset];
            }
            return qrCode;
        }
    }
}
