/// <summary>
/// Stores an RGBA image as a flat byte array with four bytes per pixel in r, g, b, a order, rows
/// following one another from y = 0. Set_Size must run first because it allocates data. PSet writes
/// one pixel and expects x and y inside the bitmap. FillRect clips its rectangle before looping
/// over PSet, and Fill covers every pixel. Alpha defaults to 255 when a pixel is built without it.
/// </summary>
public struct YEngineBimapPixel
{
    public byte r;
    public byte g;
    public byte b;
    public byte a;

    public YEngineBimapPixel(byte r, byte g, byte b, byte a = 255)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}

public class YEngineBitmap
{
    public int width;
    public int height;
    public byte[] data;

    public void Set_Size(int width, int height)
    {
        this.width = width;
        this.height = height;
        // Four bytes per pixel; a zero width or height gives an empty array.
        this.data = new byte[4 * this.width * this.height];
    }

    public void PSet(int x, int y, YEngineBimapPixel pixel)
    {
        // Byte offset is (y * width + x) * 4; on a bitmap 10 pixels wide, pixel (3, 2) starts at
        // byte 92.
        int dataIndex = x * 4 + y * this.width * 4;
        data[dataIndex] = pixel.r;
        data[dataIndex + 1] = pixel.g;
        data[dataIndex + 2] = pixel.b;
        data[dataIndex + 3] = pixel.a;
    }

    /// <summary>
    /// Both ends are inclusive. A rectangle lying wholly to the left of, above, right of or below
    /// the bitmap returns at once; otherwise its ends are clamped, so x 5..20 on width 10 becomes
    /// 5..9. If from is greater than to, the loops run zero times.
    /// </summary>
    public void FillRect(int x_from, int x_to, int y_from, int y_to, YEngineBimapPixel pixel)
    {
        if (x_to < 0)
        {
            return;
        }

        if (y_to < 0)
        {
            return;
        }

        if (x_from >= this.width)
        {
            return;
        }

        if (y_from >= this.height)
        {
            return;
        }

        if (x_from < 0)
        {
            x_from = 0;
        }

        if (y_from < 0)
        {
            y_from = 0;
        }

        if (x_to >= this.width)
        {
            x_to = this.width - 1;
        }

        if (y_to >= this.height)
        {
            y_to = this.height - 1;
        }

        for (int y = y_from; y <= y_to; y++)
        {
            for (int x = x_from; x <= x_to; x++)
            {
                this.PSet(x, y, pixel);
            }
        }
    }

    public void Fill(YEngineBimapPixel pixel)
    {
        for (int y = 0; y < this.height; y++)
        {
            for (int x = 0; x < this.width; x++)
            {
                this.PSet(x, y, pixel);
            }
        }
    }
}
