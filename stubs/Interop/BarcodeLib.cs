// Stand-in for BarcodeLib (Barcode.Encode, TYPE): the barcode image is drawn by ZXing.Net, the real barcode library
// this stand-in hands the work on to. Like BarcodeLib, the image has the size and colours asked for.
using System.Drawing;

namespace BarcodeLib
{
	public enum TYPE { CODE128 }

	public class Barcode
	{
		public Image Encode(TYPE type, string data, Color foreColor, Color backColor, int width, int height)
		{
			ZXing.BarcodeWriter writer = new ZXing.BarcodeWriter
			{
				Format = ZXing.BarcodeFormat.CODE_128,
				Options = new ZXing.Common.EncodingOptions { Width = width, Height = height, Margin = 0, PureBarcode = true },
				Renderer = new ZXing.Rendering.BitmapRenderer { Foreground = foreColor, Background = backColor }
			};
			return writer.Write(data);
		}
	}
}
