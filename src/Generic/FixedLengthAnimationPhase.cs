/*
 * Counts calls to Progress and ends the phase once that count passes a fixed length. On every call
 * before that, it passes subclasses the fraction of the length that has elapsed.
 */
using System;

namespace Generic
{
    /// <summary>
    /// An animation phase that lasts for a fixed amount of updates.
    /// </summary>
    public class FixedLengthAnimationPhase : AnimationPhase
    {
        /// <summary>
        /// Number of Progress calls so far; it is never reset, so an instance runs only once.
        /// </summary>
        private int updateCount = 0;

        /// <summary>
        /// Gets the length of this phase (in updates).
        /// </summary>
        /// <value>The length.</value>
        public int Length { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Generic.FixedLengthAnimationPhase" /> class.
        /// </summary>
        /// <param name="length">The length.</param>
        public FixedLengthAnimationPhase(int length)
        {
            this.Length = length;
        }

        /// <summary>
        /// Progresses this instance.
        /// </summary>
        /// <returns></returns>
        public override bool Progress()
        {
            updateCount++;

            // The phase ends on call Length + 1: with Length 120, calls 1 to 120 report progress
            // and call 121 returns true.
            if (updateCount > Length)
                return true;

            // The fraction runs from 1/Length up to exactly 1; a Length of 0 ends on the first
            // call, so there is no division by zero.
            Progress((float)updateCount / Length);
            return false;
        }

        /// <summary>
        /// Called when this phase is progressed.
        /// Overriding this function is optional.
        /// </summary>
        /// <param name="progress">The progress (a value between 0 and 1).</param>
        protected virtual void Progress(float progress)
        { }
    }
}
