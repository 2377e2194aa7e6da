/*
 * Renders a message as a QR code bitmap with ZXing at the constructor's width and height, with
 * zero quiet-zone margin and the highest error-correction level.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.QrBarcode
{
    public class QrImageGenerator
    {
        private int _w = 200;
        private int _h = 200;
        public QrImageGenerator(int w, int h)
        {
            _w = w;
            _h = h;
        }
        public Bitmap GenerateQrCode(string codedMessage)
        {
            Bitmap result = null;
            try
            {
                BarcodeWriter writer = new BarcodeWriter()
                {
                    Format = BarcodeFormat.QR_CODE,
                    Options = new QrCodeEncodingOptions
                    {
                        Margin = 0,
                        Height = _h,
                        Width = _w,
                        ErrorCorrection = ErrorCorrectionLevel.H
                    }
                };

                result = writer.Write(codedMessage);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            return result;
        }

    }
}
