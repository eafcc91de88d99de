using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GXPEngine;
using Waves.Model;
using Xunit;

// Runs the game as its window does: keys through Input, frames through Game.Step.
static class GameHarness
{
	public static MyGame NewGame(string folder = null)
	{
		Directory.SetCurrentDirectory(folder ?? AppDomain.CurrentDomain.BaseDirectory);
		Input.ReleaseKey(Key.UP);
		Settings.Load();
		MyGame.MainGame = null;
		return new MyGame();
	}

	public static MyGame NewLevel(int level, PlayerData data = null, string folder = null)
	{
		MyGame game = NewGame(folder);
		game.SetState(MyGame.State.Playing, level, data);
		game.Step();
		return game;
	}

	public static void Frames(this Game game, int count)
	{
		for (int i = 0; i < count; i++) game.Step();
	}

	// Steps until the wave under the cell has passed its trough and rises again.
	public static void StepToTrough(this Game game, MapModel model, Func<MapPos> cell)
	{
		while (model.HeightDeltaAt(cell()) >= 0) game.Step();
		while (model.HeightDeltaAt(cell()) < 0) game.Step();
	}

	public static void Tap(this Game game, int key)
	{
		Input.PressKey(key);
		game.Step();
		Input.ReleaseKey(key);
	}

	public static IEnumerable<T> All<T>(this GameObject root)
	{
		foreach (GameObject child in root.Children) {
			if (child is T) yield return (T)(object)child;
			foreach (T found in All<T>(child)) yield return found;
		}
	}

	public static T One<T>(this GameObject root)
	{
		return root.All<T>().Single();
	}

	public static string Message(this Game game)
	{
		TextField message = game.All<TextField>().SingleOrDefault();
		return message == null ? null : message.text;
	}

	// Turns the player with Right, then holds Up until it has walked the cells or left the game.
	public static void Walk(this Game game, Direction dir, int cells = 1)
	{
		Player player = game.One<Player>();
		MapMovingBody body = player.Body;
		while (body.Orientation != dir) game.Tap(Key.RIGHT);
		for (int i = 0; i < cells; i++) {
			MapPos target = new MapPos(body.MapPos, dir);
			Input.PressKey(Key.UP);
			for (int frame = 0; frame < 1000 && !player.destroyed && (body.IsMoving() || body.MapPos != target); frame++) game.Step();
			Input.ReleaseKey(Key.UP);
			if (player.destroyed) return;
			Assert.Equal(target, body.MapPos);
		}
	}
}
