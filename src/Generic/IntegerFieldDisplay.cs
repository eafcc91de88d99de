/*
 * Draws a fixed label followed by an integer on a 200 by 32 canvas. The label is a child text
 * object sized to its string, and the number is painted onto the canvas to its right whenever the
 * value changes.
 */
using System.Drawing;
using GXPEngine;

namespace Generic
{
    public class IntegerFieldDisplay : Canvas
    {
        private int _value;
        private Brush brush;
        private Font font;

        private TextObject labelObject;

        /// <summary>
        /// Gets or sets the value of this field.
        /// </summary>
        /// <value>The value.</value>
        public int Value
        {
            get
            {
                return _value;
            }

            set
            {
                // Skips the redraw when the value is unchanged, so assigning the same value draws
                // nothing.
                if (value != _value)
                {
                    _value = value;
                    ReDraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the amount of pixels between the label and the value.
        /// </summary>
        /// <value>The separation.</value>
        public int Separation { get; set; }

        /// <summary>
        /// Resets the integer to 0.
        /// </summary>
        public void Reset()
        {
            Value = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerFieldDisplay"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        public IntegerFieldDisplay(string label) : base(200, 32)
        {
            brush = new SolidBrush(Color.White);
            font = new Font(FontFamily.GenericMonospace, 24, FontStyle.Bold);

            // The label is sized to fit its text exactly and sits at the canvas origin.
            labelObject = TextObject.CreateSizedTextObject(_graphics, label, font);
            AddChild(labelObject);

            ReDraw();
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public override void Destroy()
        {
            brush.Dispose();
            font.Dispose();
            base.Destroy();
        }

        private void ReDraw()
        {
            graphics.Clear(Color.Black);

            // The number is drawn at an x equal to the label width plus Separation: a label 100
            // pixels wide with Separation 10 puts it at 110. Changing Separation alone does not
            // redraw.
            graphics.DrawString(Value.ToString(), font, brush, labelObject.width + Separation, 0);
        }
    }
}
