/*
 * Exercises the map model directly, without the engine. It covers turning and moving against the
 * heights ahead, static bodies noticing visitors, player death where an enemy enters, temporary
 * wave functions, rigid cells, wave function values and direction helpers. The assembly attribute
 * turns off parallel runs for the whole test assembly, since the game tests share Input, the
 * console and the working directory.
 */
using System.Collections.Generic;
using Waves.Model;
using Waves.Model.Functions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelTests
{
	[Fact]
	public void BodyTurnsAndMovesOnlyWhereTheCellAheadIsNotHigher()
	{
		// Three cells in one row with heights 1, 1.05 and 1.5. The body starts on the first.
		var def = new MapDefinition(3, 1);
		def.SetBaseHeightAt(0, 0, 1);
		def.SetBaseHeightAt(1, 0, 1.05f);
		def.SetBaseHeightAt(2, 0, 1.5f);
		var body = new MapMovingBody(new MapModel(def), new MapPos(0, 0), null);
		var turns = new List<Direction>();
		var events = new List<string>();
		body.Turned += (sender, dir) => turns.Add(dir);
		body.EnteringUnit += (sender, pos) => events.Add("entering " + pos);
		body.EnteredUnit += (sender, pos) => events.Add("entered " + pos);

		// One clockwise turn and two counter-clockwise turns raise Turned with Right, Up and Left,
		// so the body starts facing Up.
		body.TurnClockwise();
		body.TurnCounterClockwise();
		body.TurnCounterClockwise();
		Assert.Equal(new[] { Direction.Right, Direction.Up, Direction.Left }, turns.ToArray());

		// The 0.05 rise to the next cell fails without the second argument and succeeds with 0.1.
		// A second TryMove during the move fails.
		Assert.False(body.TryMove(Direction.Right));
		Assert.True(body.TryMove(Direction.Right, 0.1f));
		Assert.False(body.TryMove(Direction.Right, 0.1f));
		// At speed 0.3 per update, the body is at column 0.3 after one update but still reports
		// cell (0, 0). After the second update it reports (1, 0), so the cell changes between 0.3
		// and 0.6. Two more updates end the move.
		body.Speed = 0.3f;
		body.Update();
		Assert.Equal(0.3f, body.Col, 3);
		Assert.Equal(new MapPos(0, 0), body.MapPos);
		body.Update();
		Assert.Equal(new MapPos(1, 0), body.MapPos);
		body.Update();
		body.Update();
		Assert.False(body.IsMoving());
		// Each event fires once for the new cell, and its text comes from MapPos's ToString.
		Assert.Equal(new[] { "entering [MazePos 1,0]", "entered [MazePos 1,0]" }, events);
		// From 1.05, the 1.5 cell is 0.45 higher, which is more than 0.1. Up leaves the one-row
		// map, so a tolerance of 5 does not help.
		Assert.False(body.TryMove(Direction.Right, 0.1f));
		Assert.False(body.TryMove(Direction.Up, 5f));
	}

	[Fact]
	public void PlayerVisitsStaticBodiesAndDiesWhereAnEnemyEnters()
	{
		var model = new MapModel(new MapDefinition(3, 1));
		var player = new MapMovingBody(model, new MapPos(0, 0), "player") { Speed = 0.6f };
		var enemy = new MapMovingBody(model, new MapPos(2, 0), "enemy") { Speed = 0.6f };
		model.AddPlayerBody(player);
		model.AddEnemyBody(enemy);
		MapMovingBody visitor = null;
		new StaticBody(model, new MapPos(1, 0), null).BodyVisited += (sender, body) => visitor = body;
		int deaths = 0;
		model.PlayerDeath += (sender, body) => deaths++;

		// At speed 0.6, one update carries the player into the middle cell, and the static body
		// reports the player there.
		player.TryMove(Direction.Right);
		player.Update();
		Assert.Same(player, visitor);
		player.Update();
		Assert.Equal(0, deaths);

		// The enemy entering the player's cell (1, 0) raises PlayerDeath once.
		enemy.TryMove(Direction.Left);
		enemy.Update();
		enemy.Update();
		Assert.Equal(1, deaths);
		Assert.Single(model.EnemyBodiesAt(new MapPos(1, 0)));

		// With the player gone, an enemy still walks on
		model.RemovePlayerBody(player);
		// After RemovePlayerBody, the enemy walks on to (0, 0) and raises no second death.
		enemy.TryMove(Direction.Left);
		enemy.Update();
		enemy.Update();
		Assert.Equal(new MapPos(0, 0), enemy.MapPos);
		Assert.Equal(1, deaths);
	}

	[Fact]
	public void TempFunctionsRunOutAndRigidUnitsDoNotWave()
	{
		var def = new MapDefinition(2, 1);
		def.SetFlexibilityAt(1, 0, 0);
		var model = new MapModel(def);
		// The MountainRise gives 2 on its own cell at time 1 and more than 1 on the next cell. At
		// 2.5 it adds nothing. RawWaveAt ignores flexibility, but WaveAt gives 0 on the rigid cell
		// (1, 0).
		model.AddTempFunction(new MountainRise(0, 0, 2).SetAmplitude(2));
		model.Time = 1;
		Assert.Equal(2, model.RawWaveAt(0, 0), 3);
		Assert.Equal(2, model.WaveAt(new MapPos(0, 0)), 3);
		Assert.True(model.RawWaveAt(1, 0) > 1);
		Assert.Equal(0, model.WaveAt(new MapPos(1, 0)));
		model.Time = 2.5f;
		Assert.Equal(0, model.RawWaveAt(0, 0));
	}

	[Fact]
	public void WaveFunctionsGiveTheirValues()
	{
		// These expected values pin each function's defaults. PointWave gives 0.5 at its centre at
		// time 0.25, and with fall-off 0.5 it gives 0.25 one cell out. ShockWave is 0.5 at its
		// centre but 0 five cells out, and 0 again by time 0.6.
		Assert.Equal(0.5f, new PointWave(0, 0).Value(0, 0, 0.25f), 4);
		Assert.Equal(0.25f, new PointWave(0, 0).SetFallOff(0.5f).Value(1, 0, 0.35f), 4);
		Assert.Equal(0.5f, new DirectionalWave(0).SetWaveLength(4).Value(1, 7, 0), 4);
		Assert.Equal(0.5f, new DirectionalWave(0).Value(2.5f, 7, 0), 4);
		var shock = new ShockWave(0, 0, 9);
		Assert.Equal(0.5f, shock.Value(0, 0, 0.25f), 4);
		Assert.Equal(0, shock.Value(5, 0, 0.25f));
		Assert.Equal(0, shock.Value(0, 0, 0.6f));
		Assert.Equal(0, new MountainRise(0, 0, 2).Value(5, 0, 1), 4);
	}

	[Fact]
	public void DirectionHelpersTurnAndStep()
	{
		// Clockwise runs Right, Down, Left, Up, and None stays None. Up takes one off the row and
		// Left one off the column. Down is 180 degrees.
		Assert.Equal(Direction.Left, Direction.Right.Opposite());
		Assert.Equal(Direction.Down, Direction.Up.Opposite());
		Assert.Equal(Direction.Right, Direction.Up.Clockwise());
		Assert.Equal(Direction.Left, Direction.Down.Clockwise());
		Assert.Equal(Direction.Up, Direction.Right.CounterClockwise());
		Assert.Equal(Direction.None, Direction.None.Clockwise());
		Assert.Equal(new MapPos(2, 2), new MapPos(new MapPos(2, 3), Direction.Up));
		Assert.Equal(new MapPos(1, 3), new MapPos(new MapPos(2, 3), Direction.Left));
		// == and != on MapPos accept null.
		MapPos nowhere = null;
		Assert.True(nowhere == null);
		Assert.True(new MapPos(1, 3) != nowhere);
		Assert.Equal(180, Direction.Down.Angle());
	}
}
