/*
 * Renders a message as a CODE_128 barcode bitmap with ZXing at the constructor's size, with zero
 * margin and bars only (PureBarcode, no text underneath).
 */
using System;
using System.Diagnostics;
using System.Drawing;
using ZXing;
using ZXing.OneD;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.QrBarcode
{

    public class BarcodeImageGenerator
    {
        /// <summary>
        /// These defaults are always overwritten by the only constructor.
        /// </summary>
        private int _w = 600;
        private int _h = 200;
        public BarcodeImageGenerator(int w, int h)
        {
            _w = w;
            _h = h;
        }
        public Bitmap GenerateBarcode(string codedMessage)
        {
            Bitmap result = null;
            try
            {
                BarcodeWriter writer = new BarcodeWriter()
                {
                    Format = BarcodeFormat.CODE_128,
                    Options = new Code128EncodingOptions
                    {
                        Height = _h,
                        Width = _w,
                        Margin = 0,
                        PureBarcode = true,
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
