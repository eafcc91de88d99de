/*
 * Checks that an AnimationHandler runs its phases one after another and then takes itself out of
 * its parent. It uses a phase that logs its start and each progress value it is given.
 */
using System.Collections.Generic;
using Generic;
using GXPEngine;
using Xunit;

public class AnimationTests
{
	class Phase : FixedLengthAnimationPhase
	{
		string name;
		List<string> log;
		AnimationPhase next;

		public Phase(string name, int length, List<string> log, AnimationPhase next = null) : base(length)
		{
			this.name = name;
			this.log = log;
			this.next = next;
		}

		protected override void Start() { log.Add("start " + name); }

		protected override void Progress(float progress) { log.Add(name + " " + progress); }

		public override AnimationPhase NextPhase() { return next; }
	}

	[Fact]
	public void PhasesRunInTurnThenTheHandlerDestroysItself()
	{
		var log = new List<string>();
		var handler = new AnimationHandler(new Phase("a", 2, log, new Phase("b", 1, log)));
		var holder = new Pivot();
		holder.AddChild(handler);

		for (int i = 0; i < 4; i++) handler.Update();
		Assert.Same(holder, handler.parent);
		handler.Update();

		// The expected log shows progress as the steps taken over the length: 1/2 and 2/2 for a,
		// then 1/1 for b. Four updates leave the handler attached, and the fifth detaches it.
		Assert.Equal(new[] { "start a", "a 0.5", "a 1", "start b", "b 1" }, log);
		Assert.Null(handler.parent);
	}
}
