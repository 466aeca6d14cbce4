/*
 * Measures rendered text width in GDI+ on a scratch 16x16 bitmap; a default measurement bounds the
 * layout width for a second, typographic measurement.
 */
using System.Drawing;
using System.Drawing.Text;

namespace GarsaTec.Utilities;

public class GetStringWidth
{
    public static float GetWidth(string text, Font font)
    {
        using Bitmap tempImage = new(16, 16);

        using Graphics gp = Graphics.FromImage(tempImage);
        SizeF prtSize = gp.MeasureString(text, font);

        return gp.MeasureString(text, font, (int)prtSize.Width, StringFormat.GenericTypographic).Width;
    }
}
