/*
 * Renders one string onto its own canvas, with text and background colour, alignment and optional
 * shrink-to-fit. Each setter only records its change and marks the object dirty; Update then
 * redraws once for all pending changes, choosing a font on first use and caching it. A transparent
 * background is represented by a background colour equal to the text colour, so the colour setters
 * must keep the two in step.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using GXPEngine;

namespace Generic
{
    /// <summary>
    /// An object that displays a string of text within a <see cref="GXPEngine.Canvas"/>.
    /// </summary>
    public class TextObject : Canvas
    {
        /// <summary>
        /// True when a setting has changed since the last draw; Update draws nothing while it stays
        /// false.
        /// </summary>
        private bool dirty = false;

        private Color textColor, bgColor;

        private HorizontalAlignment hAlign;
        private VerticalAlignment vAlign;
        private bool scaleTextToFit;

        private Font font;
        /// <summary>
        /// The font actually used for drawing; it stays null until the next Update picks either the
        /// original font or a shrunk copy.
        /// </summary>
        private Font scaledFont;
        private string text;

        /// <summary>
        /// Sets the color of the text.
        /// </summary>
        /// <param name="textColor">Color of the text.</param>
        /// <returns>This TextObject.</returns>
        public TextObject SetTextColor(Color textColor)
        {
            // Transparency is tested before the colour changes, because the test compares against
            // the old text colour. If it was transparent, the background then moves to the new
            // colour so it stays transparent.
            bool isBgTransparent = IsBackgroundTransparent();
            this.textColor = textColor;
            if (isBgTransparent)
                SetTransparentBackground();

            dirty = true;

            return this;
        }

        /// <summary>
        /// Sets the color of the background.
        /// </summary>
        /// <param name="bgColor">Color of the background.</param>
        /// <returns>This TextObject.</returns>
        public TextObject SetBackgroundColor(Color bgColor)
        {
            this.bgColor = bgColor;
            dirty = true;

            return this;
        }
        
        private bool IsBackgroundTransparent()
        {
            // Transparent means the two colours are equal, so a background explicitly set to the
            // text colour also counts as transparent.
            return bgColor == this.textColor;
        }

        /// <summary>
        /// Sets the background to be transparent.
        /// </summary>
        /// <returns>This TextObject.</returns>
        public TextObject SetTransparentBackground()
        {
            bgColor = this.textColor;
            dirty = true;

            return this;
        }

        /// <summary>
        /// Sets the horizontal alignment.
        /// </summary>
        /// <param name="hAlign">The horizontal alignment.</param>
        /// <returns>This TextObject.</returns>
        public TextObject SetHorizontalAlignment(HorizontalAlignment hAlign)
        {
            this.hAlign = hAlign;
            dirty = true;

            return this;
        }

        /// <summary>
        /// Sets the vertical alignment.
        /// </summary>
        /// <param name="vAlign">The vertical alignment.</param>
        /// <returns>This TextObject.</returns>
        public TextObject SetVerticalAlignment(VerticalAlignment vAlign)
        {
            this.vAlign = vAlign;
            dirty = true;

            return this;
        }

        /// <summary>
        /// Sets whether the text should get scaled to fit a bounding box.
        /// </summary>
        /// <param name="scaleToFit">if set to <c>true</c> scale text to fit.</param>
        /// <returns>This TextObject.</returns>
        public TextObject SetScaleTextToFit(bool scaleToFit)
        {
            scaleTextToFit = scaleToFit;
            // Drops the cached font so the next Update chooses one under the new setting; a shrunk
            // copy is disposed, the original font is kept.
            if (scaledFont != null && scaledFont != font)
                scaledFont.Dispose();
            scaledFont = null;
            dirty = true;

            return this;
        }

        /// <summary>
        /// Creates a TextObject that is wide and high enough to contain the sized string.
        /// </summary>
        /// <param name="graphics">The graphics object to use for size calculation.</param>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <returns>A TextObject that was retrieved from the sized string.</returns>
        public static TextObject CreateSizedTextObject(Graphics graphics, string text, Font font)
        {
            return CreateSizedTextObject(graphics, text, font, new SizeF());
        }

        /// <summary>
        /// Creates a TextObject that is wide and high enough to contain the sized string.
        /// </summary>
        /// <param name="graphics">The graphics object to use for size calculation.</param>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <param name="margins">The margins with which the TextObject should be sized larger than the string.</param>
        /// <returns>A TextObject that was retrieved from the sized string.</returns>
        public static TextObject CreateSizedTextObject(Graphics graphics, string text, Font font, SizeF margins)
        {
            // Margins are added on both sides: text 93.4 wide with a margin of 3 gives a width of
            // Ceiling(99.4), which is 100.
            SizeF size = graphics.MeasureString(text, font);
            return new TextObject(Mathf.Ceiling(size.Width + margins.Width * 2), Mathf.Ceiling(size.Height + margins.Height * 2), text, font);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextObject"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        public TextObject(int width, int height, string text, Font font) : base(width, height)
        {
            this.textColor = Color.White;
            // The text colour is set first, so the background starts equal to it and is therefore
            // transparent. This call also marks the object dirty for its first draw.
            this.SetTransparentBackground();
            this.text = text;
            // Keeps its own copy, so the caller may dispose the font it passed in.
            this.font = (Font)font.Clone();
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public override void Destroy()
        {
            font.Dispose();
            if (scaledFont != null)
                scaledFont.Dispose();
            base.Destroy();
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public void Update()
        {
            if (!dirty)
                return;

            if (scaledFont == null)
                scaledFont = scaleTextToFit ? FindBestFitFont(font) : font;

            // With a transparent background the canvas is cleared to transparent before drawing.
            graphics.Clear(IsBackgroundTransparent() ? Color.Transparent : bgColor);
            
            SizeF textSize = _graphics.MeasureString(text, scaledFont);
            Brush brush = new SolidBrush(textColor);

            // The alignment's integer value multiplies half the free space. For example, width 200
            // and text width 80 leave 120, so a value of 0 gives x 0, 1 gives 60 and 2 gives 120.
            float x = (width - textSize.Width) / 2 * (int)hAlign;
            float y = (height - textSize.Height) / 2 * (int)vAlign;
            graphics.DrawString(text, scaledFont, brush, x, y);
            brush.Dispose();

            dirty = false;
        }

        private Font FindBestFitFont(Font font)
        {
            // Works on a clone, so the font passed in is never disposed here.
            font = (Font)font.Clone();
            while (true)
            {
                SizeF textSize = _graphics.MeasureString(text, font);
                // Shrinks the size by ten percent per step until the text fits in both width and
                // height: 24 points becomes 21.6, then 19.44, and so on.
                if (textSize.Height <= height && textSize.Width <= width)
                    return font;

                Font prevFont = font;
                font = new Font(font.Name, (float)(font.Size * 0.9), font.Style);
                // Each rejected size is disposed once its replacement exists.
                prevFont.Dispose();
            }
        }
    }
}
