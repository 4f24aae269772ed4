/*
 * Checks the image helpers on solid red bitmaps drawn by RedImage. The cases are round trips
 * through bytes, streams and Base64, resizing that keeps the aspect ratio, padding onto a larger
 * canvas, and looking up the MIME type of a format.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using CydaTec.Core.Extensions;
using Xunit;

namespace CydaTec.Core.Tests
{
    public class ImageTests
    {
        private static Bitmap RedImage(int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            using (var gfx = Graphics.FromImage(bitmap))
            {
                gfx.Clear(Color.Red);
            }
            return bitmap;
        }

        [Fact]
        public void Image_GoesToBytesStreamAndBase64AndBack()
        {
            var bytes = RedImage(40, 20).ToByteArray();
            var image = bytes.ToImage();
            Assert.Equal(new Size(40, 20), image.Size);
            // The bytes decode as a PNG, so ToByteArray writes that format for a bitmap made in
            // memory.
            Assert.Equal(ImageFormat.Png, image.RawFormat);

            var fromStream = Image.FromStream(image.ToStream(ImageFormat.Jpeg));
            Assert.Equal(ImageFormat.Jpeg, fromStream.RawFormat);
            Assert.Equal(new Size(40, 20), Convert.FromBase64String(image.GetBase64()).ToImage().Size);
            Assert.Null(((Image)null).GetBase64());
        }

        [Fact]
        public void Resize_KeepsAspectRatioWithinBounds()
        {
            // The scale comes from the tighter bound. 40x20 into 20x20 scales by 0.5 to 20x10, and
            // into 100x10 the height limit gives the same 20x10.
            Assert.Equal(new Size(20, 10), RedImage(40, 20).Resize(20, 20).Size);
            Assert.Equal(new Size(20, 10), RedImage(40, 20).Resize(100, 10).Size);
            // By default an image that already fits is not enlarged. With false as the third
            // argument, 40x20 is scaled up by 2.5 to 100x50.
            Assert.Equal(new Size(40, 20), RedImage(40, 20).Resize(100, 100).Size);
            Assert.Equal(new Size(100, 50), RedImage(40, 20).Resize(100, 100, false).Size);
        }

        [Fact]
        public void ResizeCanvas_CentresTheImageOnATransparentCanvas()
        {
            // A 40x20 image centred on a 60x60 canvas leaves 20 transparent rows above and below
            // it. So rows 5 and 55 are clear and row 30 is red.
            var canvas = (Bitmap)RedImage(40, 20).ResizeCanvas(60, 60);

            Assert.Equal(new Size(60, 60), canvas.Size);
            Assert.Equal(0, canvas.GetPixel(30, 5).A);
            Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(30, 30).ToArgb());
            Assert.Equal(0, canvas.GetPixel(30, 55).A);
        }

        [Fact]
        public void GetMimeType_NamesKnownFormatsAndFallsBack()
        {
            Assert.Equal("image/jpeg", ImageFormat.Jpeg.GetMimeType());
            // MemoryBmp has no MIME type of its own, so the default fallback "image/png" comes
            // back; a second argument replaces that fallback.
            Assert.Equal("image/png", ImageFormat.MemoryBmp.GetMimeType());
            Assert.Equal("none", ImageFormat.MemoryBmp.GetMimeType("none"));
        }
    }
}
