/*
 * Gathers the images that iText meets while parsing PDF content into a list owned by the caller,
 * as ImageSharp RGBA images. The parser calls EventOccurred for each content event, and only
 * image-render events are acted on. An image whose bytes ImageSharp cannot decode is dropped
 * instead of stopping the parse. The caller reads the filled list after processing.
 */
using iText.Kernel.Pdf.Xobject;
using iText.Kernel.Pdf.Canvas.Parser;
using iText.Kernel.Pdf.Canvas.Parser.Listener;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp;

namespace QualityManagement.MediatR
{
    public class ImageRenderListener : IEventListener
    {
        /// <summary>
        /// This is the caller's own list, so images added during parsing are visible to the caller
        /// without any return value.
        /// </summary>
        private readonly List<Image<Rgba32>> _images;

        public ImageRenderListener(List<Image<Rgba32>> images)
        {
            _images = images;
        }

        public void EventOccurred(iText.Kernel.Pdf.Canvas.Parser.Data.IEventData data, EventType type)
        {
            if (type == EventType.RENDER_IMAGE)
            {
                var renderInfo = (iText.Kernel.Pdf.Canvas.Parser.Data.ImageRenderInfo)data;
                var image = renderInfo.GetImage();

                if (image != null)
                {
                    var bufferedImage = ConvertPdfImageToImageSharp(image);
                    if (bufferedImage != null)
                    {
                        _images.Add(bufferedImage);
                    }
                }
            }
        }

        /// <summary>
        /// Returning null tells iText's parser to deliver every event type, which is why
        /// EventOccurred filters by type itself.
        /// </summary>
        public ICollection<EventType> GetSupportedEvents()
        {
            return null;
        }

        /// <summary>
        /// Converts iText PdfImageXObject to ImageSharp Image
        /// </summary>
        private Image<Rgba32> ConvertPdfImageToImageSharp(PdfImageXObject pdfImage)
        {
            // Any decode failure yields null, which EventOccurred checks before adding, so one
            // unreadable image does not abort the page.
            try
            {
                using (var stream = new MemoryStream(pdfImage.GetImageBytes()))
                {
                    return Image.Load<Rgba32>(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
