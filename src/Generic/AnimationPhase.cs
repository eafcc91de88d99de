/*
 * An animation is split into phases that a handler drives. The handler passes itself to Start,
 * calls Progress on each update until it returns true, and takes the following phase from
 * NextPhase. Subclasses keep their own timing state and reach shared data through Handler.
 */
using System;

namespace Generic
{
    /// <summary>
    /// A phase of an animation involved with <see cref="AnimationHandler"/>.
    /// </summary>
    public abstract class AnimationPhase
    {
        /// <summary>
        /// Gets the handler which this phase is a part of.
        /// </summary>
        /// <value>The handler.</value>
        public AnimationHandler Handler { get; private set; }

        /// <summary>
        /// Starts the specified <see cref="AnimationHandler"/>.
        /// </summary>
        /// <param name="handler"></param>
        public void Start(AnimationHandler handler)
        {
            // Handler must be set before the protected Start runs, because overrides may read it.
            this.Handler = handler;
            Start();
        }

        /// <summary>
        /// Called when this animation phase is started, after the <see cref="Handler"/> has been set.
        /// </summary>
        protected virtual void Start()
        { }

        /// <summary>
        /// Updates this animation phase.
        /// </summary>
        /// <returns>True if this phase is over and should be changed to the next one.</returns>
        public abstract bool Progress();

        /// <summary>
        /// Gets the next phase.
        /// This function is called by <see cref="AnimationHandler"/> when <see cref="Progress"/>.
        /// Implementing this function is optional.
        /// </summary>
        /// <returns></returns>
        public virtual AnimationPhase NextPhase()
        {
            // Null means that no phase follows this one.
            return null;
        }
    }
}
