/*
 * Helpers for System.Drawing images: scaling to a bounding box, padding onto a centered canvas,
 * and converting between images, streams, byte arrays and Base64 text. Images made in memory
 * report a raw format with no encoder, so saving falls back to PNG, either through
 * EncodableRawFormat or through ToByteArray's default. The public ResizeCanvas passes a
 * transparent background to a private overload that does the drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CydaTec.Core.Extensions.Bytes;

namespace CydaTec.Core.Extensions {
    public static class ImageExtensions {
        /// <summary>
        /// Resize image and keep aspect ratio
        /// </summary>
        public static Image Resize(this Image image, int maxWidth, int maxHeight, bool onlyWhenNotFit = true) {
            // Two half turns leave the pixels as they were, but they change the caller's image in
            // place before the thumbnail is taken.
            image.RotateFlip(RotateFlipType.Rotate180FlipNone);
            image.RotateFlip(RotateFlipType.Rotate180FlipNone);
            // Only the width is clamped here, so a narrow image is not enlarged in width. With
            // onlyWhenNotFit false, the image is scaled up to maxWidth.
            if (onlyWhenNotFit && image.Width <= maxWidth) {
                maxWidth = image.Width;
            }
            // Integer math keeps the aspect ratio. For example, 800x600 with maxWidth 400 gives
            // 600*400/800 = 300. If maxHeight were 200, the next branch gives width 800*200/600 =
            // 266 and height 200.
            var maxHeightProposal = (image.Height * maxWidth) / image.Width;
            if (maxHeightProposal > maxHeight) {
                maxWidth = (image.Width * maxHeight) / image.Height;
                maxHeightProposal = maxHeight;
            }
            try {
                return image.GetThumbnailImage(maxWidth, maxHeightProposal, null, IntPtr.Zero);
            } catch (Exception) {
                // On failure the same instance comes back, so disposing the result also disposes
                // the input.
                return image;
            }
        }

        /// <summary>
        /// Save image stream
        /// </summary>
        public static Stream ToStream(this Image image, ImageFormat format = null) {
            var stream = new MemoryStream();
            image.Save(stream, format ?? image.EncodableRawFormat());
            // Rewound so a reader starts at the first byte. The caller owns and must dispose the
            // stream.
            stream.Position = 0;
            return stream;
        }

        public static Byte[] ToByteArray(this Image img, ImageFormat imageFormat = null) {
            if (img == null) {
                return null;
            }
            using (MemoryStream ms = new MemoryStream()) {
                var format = imageFormat ?? ImageFormat.Png;
                img.Save(ms, format);
                return ms.ToArray();
            }
        }

        public static String GetMimeType(this ImageFormat imageFormat, String defaultMimeType = "image/png") {
            // Matches the format GUID against the installed encoders. Formats with no encoder get
            // defaultMimeType.
            return System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders().FirstOrDefault(codec => codec.FormatID == imageFormat.Guid)?.MimeType ?? defaultMimeType;
        }

        public static Image ToImage(this Byte[] byteArray) {
            // GDI+ reads the stream for as long as the image lives, so it stays open
            var ms = new MemoryStream(byteArray);
            return Image.FromStream(ms);
        }

        public static String GetBase64(this Image img) {
            if (img == null) {
                return null;
            }
            Byte[] byteArray;
            using (MemoryStream ms = new MemoryStream()) {
                img.Save(ms, img.EncodableRawFormat());
                byteArray = ms.ToArray();
            }
            return ByteExtensions.GetBase64(byteArray);
        }

        /// <summary>
        /// An image made in memory has no encoder for its raw format; it is saved as PNG, as ToByteArray does
        /// </summary>
        private static ImageFormat EncodableRawFormat(this Image image) {
            return image.RawFormat.Equals(ImageFormat.MemoryBmp) ? ImageFormat.Png : image.RawFormat;
        }

        /// <summary>
        /// This function creates blank area around a image, based on image width and height
        /// </summary>
        public static Image ResizeCanvas(this Image image, int canvasWidth, int canvasHeight) {
            return ResizeCanvas(image, canvasWidth, canvasHeight, Color.Transparent);
        }

        private static Image ResizeCanvas(
            this Image baseImage,
            int canvasWidth,
            int canvasHeight,
            Color backgroundColor,
            Int32? baseOriginalWidth = null,
            Int32? baseOriginalHeight = null) {            
            // The bitmap is created at the full canvas size. The image is drawn inside it, scaled
            // and centered.
            Bitmap result = new Bitmap(canvasWidth, canvasHeight);
            using (var gfx = Graphics.FromImage(result)) {
                gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                gfx.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                gfx.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                // The optional sizes replace the measured size when computing the scale. The
                // public overload never passes them.
                double baseWidth = baseOriginalWidth ?? baseImage.Width;
                double baseHeight = baseOriginalHeight ?? baseImage.Height;

                double canvasWidthRate = canvasWidth / baseWidth;
                double canvasHeightRate = canvasHeight / baseHeight;

                // The smaller ratio makes the whole image fit. For example, 400x200 on a 300x300
                // canvas gives rates 0.75 and 1.5. It is drawn at 300x150, with top padding 75 and
                // left padding 0.
                double baseResizeRate = canvasWidthRate < canvasHeightRate ? canvasWidthRate : canvasHeightRate;


                var newBaseImageHeight = Convert.ToInt32(baseHeight * baseResizeRate);
                var newBaseImageWidth = Convert.ToInt32(baseWidth * baseResizeRate);
                int newBaseImageCanvasPadding_LEFT = Convert.ToInt32((canvasWidth - (baseWidth * baseResizeRate)) / 2);
                int newBaseImageCanvasPadding_TOP = Convert.ToInt32((canvasHeight - (baseHeight * baseResizeRate)) / 2);

                // Cleared before drawing so the margins around the image take the background
                // color.
                gfx.Clear(backgroundColor);

                gfx.DrawImage(baseImage,
                    newBaseImageCanvasPadding_LEFT,
                    newBaseImageCanvasPadding_TOP,
                    newBaseImageWidth,
                    newBaseImageHeight
                    );


            }
            return result;

        }


    }
}
