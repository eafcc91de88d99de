/*
 * Shows a series of messages on a level one after another, each for a fixed number of updates. The
 * handler stores the messages and the level. Its ShowMessage phase reads them through Handler,
 * shows its message on the first update and removes it when the phase ends. It then chains a new
 * phase for the next index until the array runs out.
 */
using System;

using Generic;

namespace GameJam
{
    /// <summary>
    /// An animation that displays a message.
    /// </summary>
    public class ShowTextAnimation : AnimationHandler
    {
        /// <summary>
        /// Gets the string to display.
        /// </summary>
        /// <value>The string.</value>
        public string[] Messages { get; private set; }

        /// <summary>
        /// Gets the level.
        /// </summary>
        /// <value>The level.</value>
        public Level Level { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowTextAnimation" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="level">The level.</param>
        public ShowTextAnimation(string message, Level level) : this(new string[] { message }, level)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowTextAnimation" /> class.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="level">The level.</param>
        public ShowTextAnimation(string[] messages, Level level) : base(new ShowMessage(0, 120))
        {
            // The array must hold at least one message, since the first phase reads index 0.
            this.Messages = messages;
            this.Level = level;
        }
    }

    /// <summary>
    /// The only phase in the ShowMessage animation.
    /// </summary>
    class ShowMessage : FixedLengthAnimationPhase
    {
        int _messageIndex;
        /// <summary>
        /// Guards DisplayMessage so it runs once per phase, although Progress is called on every
        /// update.
        /// </summary>
        bool _messageShown = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowMessage" /> class.
        /// </summary>
        /// <param name="messageIndex">The message index.</param>
        /// <param name="length">The length.</param>
        public ShowMessage(int messageIndex, int length) : base(length)
        {
            _messageIndex = messageIndex;
        }

        /// <summary>
        /// Called when [progress].
        /// </summary>
        /// <param name="progress">The progress.</param>
        protected override void Progress(float progress)
        {
            if (!_messageShown)
            {
                ((ShowTextAnimation)Handler).Level.DisplayMessage(((ShowTextAnimation)Handler).Messages[_messageIndex], 750);
                _messageShown = true;
            }
        }

        /// <summary>
        /// The cast holds only while this phase is driven by a ShowTextAnimation. Example: with
        /// three messages, phases for indexes 0, 1 and 2 are created in turn, and the one for index
        /// 2 returns null; each new phase reuses this Length.
        /// </summary>
        public override AnimationPhase NextPhase()
        {
            ((ShowTextAnimation)Handler).Level.RemoveMessage();
            int nextMessageIndex = _messageIndex + 1;
            if (nextMessageIndex < ((ShowTextAnimation)Handler).Messages.Length)
            {
                return new ShowMessage(nextMessageIndex, Length);
            }

            return null;
        }
    }
}
