// Stands in for FabPaintLib, the VO picture class of the FabPaintLib library (no registry serves it
// here): a picture loaded from a file or a bitmap handle, copied, rotated, saved as JPEG and put on
// the clipboard, over System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using XSharp;

public class FabPaintLib
{
    private Bitmap bitmap;

    public FabPaintLib()
    {
    }

    /// <summary>
    /// Loads the picture file; a file that is missing or is no picture gives an invalid picture.
    /// </summary>
    public FabPaintLib(object fileName, object owner = null)
    {
        Owner = owner is __Usual u ? __Usual.ToObject(u) : owner;
        var name = (fileName is __Usual f ? __Usual.ToObject(f) : fileName) as string;
        FileName = name;
        if (string.IsNullOrEmpty(name) || !File.Exists(name)) return;
        try
        {
            // Read through a copy so the file is not kept locked while the picture lives.
            using var stream = new MemoryStream(File.ReadAllBytes(name));
            using var loaded = new Bitmap(stream);
            bitmap = new Bitmap(loaded);
        }
        catch (ArgumentException)
        {
            bitmap = null;
        }
        catch (IOException)
        {
            bitmap = null;
        }
    }

    private FabPaintLib(Bitmap bitmap)
    {
        this.bitmap = bitmap;
    }

    public object Owner { get; }

    public string FileName { get; }

    public bool IsValid => bitmap != null;

    public int Width => bitmap?.Width ?? 0;

    public int Height => bitmap?.Height ?? 0;

    internal Bitmap Bitmap => bitmap;

    /// <summary>
    /// Takes a copy of the picture of a GDI bitmap handle.
    /// </summary>
    public unsafe bool CreateFromHBitmap(void* hBitmap)
    {
        if (hBitmap == null) return false;
        try
        {
            using var fromHandle = Image.FromHbitmap((IntPtr)hBitmap);
            bitmap?.Dispose();
            bitmap = new Bitmap(fromHandle);
            return true;
        }
        catch (Exception ex) when (ex is ArgumentException || ex is System.Runtime.InteropServices.ExternalException)
        {
            return false;
        }
    }

    /// <summary>
    /// A new picture with the same content (the argument, VO's copy options, is not used).
    /// </summary>
    public FabPaintLib Copy(int options = 0) => new FabPaintLib(bitmap == null ? null : new Bitmap(bitmap));

    /// <summary>
    /// Rotates the picture by the angle in degrees (positive: clockwise); the corners a free angle
    /// uncovers take the background colour (0x00BBGGRR).
    /// </summary>
    public bool RotateDeg(double degrees, uint backgroundColor = 0)
    {
        if (bitmap == null) return false;

        var quarterTurns = degrees / 90;
        if (Math.Abs(quarterTurns - Math.Round(quarterTurns)) < 1e-9)
        {
            switch (((int)Math.Round(quarterTurns) % 4 + 4) % 4)
            {
                case 1: bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                case 2: bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                case 3: bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
            }
            return true;
        }

        var radians = degrees * Math.PI / 180;
        var cos = Math.Abs(Math.Cos(radians));
        var sin = Math.Abs(Math.Sin(radians));
        var width = (int)Math.Ceiling(bitmap.Width * cos + bitmap.Height * sin);
        var height = (int)Math.Ceiling(bitmap.Width * sin + bitmap.Height * cos);
        var rotated = new Bitmap(width, height);
        using (var graphics = Graphics.FromImage(rotated))
        {
            graphics.Clear(Color.FromArgb((int)(backgroundColor & 0xFF), (int)((backgroundColor >> 8) & 0xFF), (int)((backgroundColor >> 16) & 0xFF)));
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.TranslateTransform(width / 2f, height / 2f);
            graphics.RotateTransform((float)degrees);
            graphics.DrawImage(bitmap, -bitmap.Width / 2f, -bitmap.Height / 2f, bitmap.Width, bitmap.Height);
        }
        bitmap.Dispose();
        bitmap = rotated;
        return true;
    }

    public bool SaveAsJPEG(string fileName)
    {
        if (bitmap == null || string.IsNullOrEmpty(fileName)) return false;
        try
        {
            bitmap.Save(fileName, ImageFormat.Jpeg);
            return true;
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Runtime.InteropServices.ExternalException)
        {
            return false;
        }
    }

    public bool ToClipboard()
    {
        if (bitmap == null) return false;
        System.Windows.Forms.Clipboard.SetImage(bitmap);
        return true;
    }

    public void Destroy()
    {
        bitmap?.Dispose();
        bitmap = null;
    }
}
