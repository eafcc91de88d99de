/*
 * Builds a numbered menu from a title and a list of options and reacts to the matching number key.
 * The first enabled option chosen is highlighted, then a delay phase of 40 updates runs its
 * handler and destroys the menu. No later key is accepted. MenuOption holds the text, the handler
 * and the enabled flag.
 */
using System.Drawing;
using GXPEngine;

namespace Generic
{
    public class Menu : GameObject
    {
        Font titleFont;
        Font optionFont;

        MenuOption[] options;
        TextObject[] optionObjects;

        /// <summary>
        /// Set by the first accepted key; it blocks every later choice, even within the same
        /// update.
        /// </summary>
        bool choiceMade = false;

        public Menu(string title, MenuOption[] options, int width, int lineHeight)
        {
            this.options = options;

            titleFont = new Font(FontFamily.GenericMonospace, 24, FontStyle.Bold);
            optionFont = new Font(FontFamily.GenericMonospace, 18, FontStyle.Bold);

            TextObject titleObject = new TextObject(width, lineHeight, title, titleFont).SetHorizontalAlignment(HorizontalAlignment.Center);
            AddChild(titleObject);

            optionObjects = new TextObject[options.Length];
            for (int i = 0; i < options.Length; i++)
            {
                string choice = string.Format("{0}. {1}", i + 1, options[i].Choice);

                optionObjects[i] = new TextObject(width, lineHeight, choice, optionFont)
                    .SetTextColor(options[i].Enabled ? Color.White : Color.Gray);
                // Leaves one and a half lines below the title: with lineHeight 30, the first
                // option sits at y 45 and the second at y 75.
                optionObjects[i].y = lineHeight * (i + 1.5f);

                AddChild(optionObjects[i]);
            }
        }

        public override void Destroy()
        {
            // TextObject clones the font it is given, so disposing these fonts does not affect the
            // child objects.
            titleFont.Dispose();
            optionFont.Dispose();
            base.Destroy();
        }

        public void Update()
        {
            for (int i = 0; i < options.Length; i++)
            {
                // Option i maps to the key code Key.ONE + i, so option 0 answers key 1 and option
                // 2 answers key 3; disabled options ignore their key.
                if (!choiceMade && options[i].Enabled
                    && Input.GetKeyDown(Key.ONE + i))
                {
                    choiceMade = true;
                    HandleChoice(i);
                }
            }
        }

        private void HandleChoice(int choice)
        {
            optionObjects[choice].SetTextColor(Color.Yellow);

            AddChild(new AnimationHandler(new HandleMenuOptionAfterDelay(options[choice].OptionHandler, this)));
        }

        private class HandleMenuOptionAfterDelay : FixedLengthAnimationPhase
        {
            ActionHandler optionHandler;
            Menu menu;

            public HandleMenuOptionAfterDelay(ActionHandler optionHandler, Menu menu) : base(40)
            {
                this.optionHandler = optionHandler;
                this.menu = menu;
            }

            public override AnimationPhase NextPhase()
            {
                // The handler runs before the menu is destroyed.
                optionHandler();
                menu.Destroy();
                return null;
            }
        }
    }

    public class MenuOption
    {
        /// <summary>
        /// The constructor sets this to true, so options start enabled; SetEnabled returns the
        /// option so calls can be chained.
        /// </summary>
        private bool enabled = false;

        public string Choice { get; private set; }

        public ActionHandler OptionHandler { get; private set; }

        public MenuOption SetEnabled(bool enabled)
        {
            this.enabled = enabled;
            return this;
        }

        public bool Enabled { get { return enabled; } }

        public MenuOption(string choice, ActionHandler optionHandler)
        {
            this.Choice = choice;
            this.OptionHandler = optionHandler;

            this.enabled = true;
        }
    }
}
