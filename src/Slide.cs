/*
 * Describes one progress slide as an image path plus caption and text resource keys, and holds the
 * built-in list used during installation.
 */
using IO = System.IO;
using System.Collections.Generic;

namespace FineReader.Setup.UI
{
    // Simple structure to describe slide's properties.
    class Slide
    {
        public string ImageUri { get; private set; } = "";
        /// <summary>
        /// A resource key name, not display text; SlidesSwitcher resolves it to text.
        /// </summary>
        public string CaptionResource { get; private set; } = "";
        public string TextResource { get; private set; } = "";

        public Slide(string imageUrl, string captionResource, string textResource)
        {
            ImageUri = imageUrl;
            CaptionResource = captionResource;
            TextResource = textResource;
        }

        /// <summary>
        /// Filled by the static constructor with two slides, in display order.
        /// </summary>
        public static List<Slide> InstallSlides { get; private set; } = new List<Slide>();

        static Slide()
        {
            InstallSlides.Add(new Slide(
                "Resources\\progress_slide_digitize.png",
                "Progress_Slide_Digitize_Caption",
                "Progress_Slide_Digitize_Text"));
            InstallSlides.Add(new Slide(
                "Resources\\progress_slide_pdf_editing.png",
                "Progress_Slide_Pdf_Editing_Caption",
                "Progress_Slide_Pdf_Editing_Text"));
        }
    }
}
