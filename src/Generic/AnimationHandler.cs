/*
 * Plays a chain of animation phases: each phase is started, then polled every Update until
 * Progress reports it finished. After the last phase the handler destroys itself.
 */
using System;
using GXPEngine;

namespace Generic
{
	public class AnimationHandler : GameObject {
		private AnimationPhase phase;
		
		public AnimationHandler(AnimationPhase phase) {
			this.phase = phase;
			phase.Start(this);
		}

		public void Update() {
			if(phase.Progress()) {
				phase = phase.NextPhase();
				if(phase != null) {
					phase.Start(this);
				} else {
					Destroy();
				}
			}
		}
	}
}
