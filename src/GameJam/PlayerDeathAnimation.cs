/*
 * Plays a single phase of 200 updates when the player dies. It shows a message on the level at the
 * first update; when the phase ends, it removes the message and sets the level's checkRespawn
 * flag.
 */
using System;

using Generic;

namespace GameJam
{
    /// <summary>
    /// The animation that is played when the player dies.
    /// </summary>
    public class PlayerDeathAnimation : AnimationHandler
    {
        /// <summary>
        /// Gets the level.
        /// </summary>
        /// <value>The level.</value>
        public Level Level { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerDeathAnimation"/> class.
        /// </summary>
        /// <param name="level">The level.</param>
        public PlayerDeathAnimation(Level level) : base(new ShowGameOver())
        {
            this.Level = level;
        }
    }

    class ShowGameOver : FixedLengthAnimationPhase
    {
        /// <summary>
        /// Ensures DisplayMessage is called once rather than on every update.
        /// </summary>
        bool _messageShown = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowGameOver"/> class.
        /// </summary>
        public ShowGameOver() : base(200)
        {
        }

        /// <summary>
        /// Called when [progress].
        /// </summary>
        /// <param name="progress">The progress.</param>
        protected override void Progress(float progress)
        {
            if (!_messageShown)
            {
                ((PlayerDeathAnimation)Handler).Level.DisplayMessage("You died!", 400);
                _messageShown = true;
            }
        }

        /// <summary>
        /// Runs once the 200 updates have passed. The cast requires the phase to belong to a
        /// PlayerDeathAnimation, and returning null means nothing follows.
        /// </summary>
        public override AnimationPhase NextPhase()
        {
            ((PlayerDeathAnimation)Handler).Level.RemoveMessage();
            ((PlayerDeathAnimation)Handler).Level.checkRespawn = true;

            return null;
        }
    }
}
