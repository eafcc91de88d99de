/*
 * Drives whole games through GameHarness, which feeds keys into Input and steps frames as the
 * window does. The tests cover menus, level loading, movement, waves, pickups, enemies, deaths,
 * level changes, end screens and the HUD, and check each by what ends up in the scene tree. End
 * screens are told apart by the colour of one pixel. Many checks count frames, so changing a delay
 * or speed in the game can move them.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using GXPEngine;
using Waves.Model;
using Waves.Model.Functions;
using Xunit;

public class GameTests
{
	static readonly Color WinColour = Color.FromArgb(0xe9, 0xc4, 0x6a);
	static readonly Color DeathColour = Color.FromArgb(0x6a, 0x04, 0x0f);

	/// <summary>
	/// One&lt;EndScreen&gt; needs exactly one end screen. The pixel at (10, 10) passes if its
	/// summed R, G and B difference is under 12; for example, (0xe6, 0xc4, 0x70) is 3 + 0 + 6 = 9
	/// away from WinColour.
	/// </summary>
	static void AssertEndScreen(MyGame game, Color colour)
	{
		Color pixel = game.One<EndScreen>().bitmap.GetPixel(10, 10);
		Assert.True(System.Math.Abs(pixel.R - colour.R) + System.Math.Abs(pixel.G - colour.G) + System.Math.Abs(pixel.B - colour.B) < 12, pixel.ToString());
	}

	[Fact]
	public void StartShowsTheMenuAtTheBaseScale()
	{
		MyGame game = GameHarness.NewGame();
		Assert.Equal(0.5f, game.scale);
		Assert.Same(game.One<MenuScreen>(), game.Children.Single());
	}

	[Fact]
	public void MenuKeysChooseLevelsAndEndScreens()
	{
		MyGame game = GameHarness.NewGame();
		// Each case starts a fresh game because a menu key replaces the menu. The player's start
		// cell shows which level loaded: ALPHA_2 gives (4, 4), and Enter gives (2, 3), which is
		// level 1's start in the later tests.
		game.Tap(Key.ALPHA_2);
		Assert.Equal(new MapPos(4, 4), game.One<Player>().Body.MapPos);

		game = GameHarness.NewGame();
		game.Tap(Key.ENTER);
		Assert.Equal(new MapPos(2, 3), game.One<Player>().Body.MapPos);

		// Keys 3, 8 and 9 open end screens instead of levels, and each is checked by its colour.
		int[] keys = { Key.ALPHA_3, Key.ALPHA_8, Key.ALPHA_9 };
		Color[] screens = { WinColour, DeathColour, WinColour };
		for (int i = 0; i < keys.Length; i++) {
			game = GameHarness.NewGame();
			game.Tap(keys[i]);
			AssertEndScreen(game, screens[i]);
		}
	}

	[Fact]
	public void LevelLoadLaysOutTheMapAndItsObjects()
	{
		MyGame game = GameHarness.NewLevel(1);
		Level level = game.One<Level>();
		MapModel model = game.One<Player>().Body.MapModel;

		// BaseHeightAt takes the column first and then the row, the same order as MapPos(col,
		// row).
		Assert.Equal(2, model.BaseHeightAt(2, 3));
		Assert.Equal(1, model.BaseHeightAt(7, 7));
		Assert.Equal(0, model.BaseHeightAt(5, 3));
		// After twenty frames WaveAt stays 0 at (7, 2) while its neighbour (6, 2) moves.
		// ModelTests shows the same for a cell with zero flexibility.
		game.Frames(20);
		Assert.Equal(0, model.WaveAt(new MapPos(7, 2)));
		Assert.NotEqual(0, model.WaveAt(new MapPos(6, 2)));

		// Level 1 has 122 tiles. The tiles of the first line, the first Pivot child of the level,
		// sit at x 0, so the line itself carries their horizontal place.
		Assert.Equal(122, game.All<WaveTile>().Count());
		Pivot firstLine = level.Children.OfType<Pivot>().First();
		Assert.Equal(new[] { 0f, 0f }, firstLine.Children.OfType<WaveTile>().Select(tile => tile.x).ToArray());
		Assert.Single(game.All<Enemy>());
		Assert.Equal(5, game.All<Pickup>().Count());
		Assert.Single(game.All<HUD>());

		// A map that is not square, 8 columns by 4 rows, gets a tile for each of its 30 non-zero cells
		string assets = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "assets");
		// The assets are copied into a fresh temporary folder, so the shipped files are not
		// changed. The test relies on the appended Level1=wide.tmx line taking effect for level 1.
		Directory.CreateDirectory(assets);
		foreach (string file in Directory.GetFiles("assets")) File.Copy(file, Path.Combine(assets, Path.GetFileName(file)));
		File.AppendAllText(Path.Combine(assets, "settings.txt"), "\nLevel1=wide.tmx\n");
		// The CSV has 32 cells with zeros at (6, 1) and (7, 3), which gives 30 tiles. An empty
		// object group is included so that the loader meets one.
		File.WriteAllText(Path.Combine(assets, "wide.tmx"), @"<map width=""8"" height=""4"">
 <tileset firstgid=""1"" tilecount=""8"" columns=""4""><image source=""tiles.png""/></tileset>
 <layer name=""Ground"" width=""8"" height=""4""><data encoding=""csv"">
1,1,1,1,1,1,1,1,
1,1,1,1,1,1,0,1,
1,1,1,1,1,1,1,1,
1,1,1,1,1,1,1,0
</data></layer>
 <objectgroup><object type=""Player"" x=""0"" y=""64""/><object type=""Pickup"" x=""448"" y=""0""/></objectgroup>
 <objectgroup name=""empty""/>
</map>");
		// NewLevel sets the working directory to this folder, the parent of assets, so relative
		// asset paths resolve there. The other tests pass null and go back to the base directory.
		game = GameHarness.NewLevel(1, null, Path.GetDirectoryName(assets));
		Assert.Equal(30, game.All<WaveTile>().Count());
	}

	[Fact]
	public void PlayerTurnsWalksDownhillOnlyAndTheCameraFollows()
	{
		MyGame game = GameHarness.NewLevel(1);
		Player player = game.One<Player>();
		// Right turns clockwise and Left counter-clockwise. Right giving Right, and then Left
		// giving Up, means the player starts facing Up.
		game.Tap(Key.RIGHT);
		Assert.Equal(Direction.Right, player.Body.Orientation);
		game.Tap(Key.LEFT);
		Assert.Equal(Direction.Up, player.Body.Orientation);

		// Walking Down two cells from (2, 3) reaches (2, 5). Walk with zero cells only turns the
		// player to face Up.
		game.Walk(Direction.Down, 2);
		Assert.Equal(new MapPos(2, 5), player.Body.MapPos);
		game.Walk(Direction.Up, 0);
		MapModel model = player.Body.MapModel;
		// The flexible ground waves up to the hill: try Up from its trough, while the hill stands above it
		game.StepToTrough(model, () => new MapPos(2, 5));
		// StepToTrough returns just after the delta under (2, 5) stops falling. This means the 40
		// frames of held Up start while the flexible cell is near its lowest.
		Input.PressKey(Key.UP);
		game.Frames(40);
		Input.ReleaseKey(Key.UP);
		Assert.Equal(new MapPos(2, 5), player.Body.MapPos);

		// The expected x is 1024 - (2 - 5) * 64 = 1216 for the player at column 2, row 5, with 5
		// pixels either way.
		Pivot line = game.One<Level>().Children.OfType<Pivot>().First();
		Assert.InRange(line.x, 1024 - (2 - 5) * 64 - 5, 1024 - (2 - 5) * 64 + 5);
	}

	/// <summary>
	/// Takes away the wave this test takes level 1 to have: a PointWave at (5, 5) with wave length
	/// 20 and frequency 0.4, at the model's time. What is left is what the player's actions added.
	/// </summary>
	static float ExtraWave(MapModel model, int col, int row)
	{
		return model.RawWaveAt(col, row) - new PointWave(5, 5).SetWaveLength(20).SetFrequency(0.4f).Value(col, row, model.Time);
	}

	[Fact]
	public void SpaceMountainAndRocketShapeTheWaves()
	{
		MyGame game = GameHarness.NewLevel(1);
		Player player = game.One<Player>();
		MapModel model = player.Body.MapModel;

		// Space lifts the player's cell (2, 3) by more than 0.2 within ten frames. After 900 more
		// frames that rise is gone to three decimals.
		game.Tap(Key.SPACE);
		game.Frames(10);
		Assert.True(ExtraWave(model, 2, 3) > 0.2f);

		game.Frames(900);
		Assert.Equal(0, ExtraWave(model, 2, 3), 3);
		// After S and 50 frames the charge is below 0.2, and the cell stands more than 1 above the
		// level's wave.
		game.Tap(Key.S);
		game.Frames(50);
		Assert.True(player.MountainCharge < 0.2f);
		Assert.True(ExtraWave(model, 2, 3) > 1);

		game.Frames(200);
		// Two cells Up picks up a rocket. A fires it, the rocket is gone within 30 frames, and it
		// leaves a dip below -0.5 at (2, 0).
		game.Walk(Direction.Up, 2);
		Assert.Equal(1, player.NumRockets);
		game.Tap(Key.A);
		Assert.Equal(0, player.NumRockets);
		Assert.Single(game.All<Rocket>());
		game.Frames(30);
		Assert.Empty(game.All<Rocket>());
		Assert.True(ExtraWave(model, 2, 0) < -0.5f);
	}

	[Fact]
	public void PickupsAreCountedAndTheFirstOfEachKindShowsItsMessage()
	{
		MyGame game = GameHarness.NewLevel(1);
		Player player = game.One<Player>();

		// The first step Up shows a two-part message, each part lasting about 130 frames. After
		// that no TextField is left, so Message returns null.
		game.Walk(Direction.Up);
		Assert.StartsWith("The ground is moving", game.Message());
		game.Frames(130);
		Assert.StartsWith("You can also make waves", game.Message());
		game.Frames(130);
		Assert.Null(game.Message());

		// The second step Up, to (2, 1), finds a rocket.
		game.Walk(Direction.Up);
		Assert.Equal(1, player.NumRockets);
		Assert.StartsWith("You picked up a rocket", game.Message());

		// From (2, 1), Left reaches (1, 1) and a pearl. After that message ends, two cells Right
		// and one Down reach (3, 2) and a second pearl. This pearl shows no message because only
		// the first of each kind does.
		game.Walk(Direction.Left);
		Assert.Equal(1, player.NumPearls);
		Assert.StartsWith("You picked up a pearl", game.Message());
		game.Frames(130);
		game.Walk(Direction.Right, 2);
		game.Walk(Direction.Down);
		Assert.Equal(2, player.NumPearls);
		Assert.Null(game.Message());
	}

	[Fact]
	public void EnemiesChaseOnTheirOwnHeightAndAreStunned()
	{
		MyGame game = GameHarness.NewLevel(1);
		MapModel model = game.One<Player>().Body.MapModel;
		// Treats the map as 10 by 10, with cell index = col + 10 * row, and expects exactly one
		// enemy body in all of it.
		MapMovingBody enemy = Enumerable.Range(0, 100).SelectMany(cell => model.EnemyBodiesAt(new MapPos(cell % 10, cell / 10))).Single();
		// A stun shows up as "Stunned!" on the console, so standard output is captured. 300 frames
		// with no shockwave must not stun the enemy.
		var console = new System.IO.StringWriter();
		System.Console.SetOut(console);
		game.Frames(300);
		bool stunnedWithoutWave = console.ToString().Contains("Stunned!");
		// One shockwave, made at the trough of the level's wave under the enemy, so that wave rises with it
		game.StepToTrough(model, () => enemy.MapPos);
		game.Tap(Key.SPACE);
		// Waits at most 600 frames for the stun. The real standard output is restored before any
		// assert, so a failure does not leave output captured.
		for (int frame = 0; frame < 600 && !console.ToString().Contains("Stunned!"); frame++) game.Step();
		System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.False(stunnedWithoutWave);
		Assert.Contains("Stunned!", console.ToString());

		game.Tap(Key.Q);
		game.Frames(30);
		// After Q and 30 frames, the stunned enemy holds its cell for 60 more frames.
		MapPos stunnedAt = enemy.MapPos;
		game.Frames(60);
		Assert.Equal(stunnedAt, enemy.MapPos);

		// The player walks two cells Down, then the test waits up to 3000 frames. On every frame
		// the enemy must stay on base height 1. The chase ends with the death message and the
		// enemy on the player's cell.
		game.Walk(Direction.Down, 2);
		for (int frame = 0; frame < 3000 && game.Message() == null; frame++) {
			game.Step();
			Assert.Equal(1, enemy.MapModel.BaseHeightAt(enemy.MapPos));
		}
		Assert.Equal("You died!", game.Message());
		Assert.Equal(game.One<Player>().Body.MapPos, enemy.MapPos);
	}

	[Fact]
	public void DeathRestartsTheLevelWithOneLifeLessAndTheLastLifeEndsTheGame()
	{
		// The PlayerData arguments are score, then lives, as PartsTests shows, so this is one
		// life.
		PlayerData data = new PlayerData(0, 1);
		MyGame game = GameHarness.NewLevel(1, data);
		// Three cells Right from (2, 3) kills the player, and the message shows a frame later.
		// About 205 frames after that, the level restarts at (2, 3) with 0 lives. A second death
		// then leads to the death end screen.
		game.Walk(Direction.Right, 3);
		game.Frames(1);
		Assert.Equal("You died!", game.Message());
		game.Frames(205);
		Assert.Equal(0, data.Lives);
		Assert.Equal(new MapPos(2, 3), game.One<Player>().Body.MapPos);
		Assert.Null(game.Message());

		game.Walk(Direction.Right, 3);
		game.Frames(205);
		AssertEndScreen(game, DeathColour);
	}

	[Fact]
	public void AllPearlsStartTheNextLevelAndTheLastLevelIsWon()
	{
		MyGame game = GameHarness.NewLevel(1);
		// This route collects level 1's pearls, and the level change puts the player at level 2's
		// start (4, 4). The second route clears level 2, after which the win screen shows.
		game.Walk(Direction.Up, 2);
		game.Walk(Direction.Left);
		game.Walk(Direction.Right, 2);
		game.Walk(Direction.Down);
		game.Walk(Direction.Right);
		game.Walk(Direction.Up, 2);
		game.Frames(2);
		Assert.Equal(new MapPos(4, 4), game.One<Player>().Body.MapPos);

		game.Walk(Direction.Left);
		game.Walk(Direction.Up);
		game.Walk(Direction.Right, 3);
		game.Walk(Direction.Down, 3);
		game.Frames(2);
		AssertEndScreen(game, WinColour);
	}

	[Fact]
	public void EndScreensGoBackToTheMenuOnEnterOrAfterFiveSeconds()
	{
		MyGame game = GameHarness.NewGame();
		game.Tap(Key.ALPHA_9);
		// Enter returns from the end screen to the menu at once.
		game.Tap(Key.ENTER);
		Assert.Single(game.All<MenuScreen>());

		game.Tap(Key.ALPHA_8);
		game.Frames(1);
		Assert.Single(game.All<EndScreen>());
		// Time.time is a stopwatch, so the five-second return is reached by sleeping, not by
		// stepping frames.
		Thread.Sleep(5100);
		game.Frames(1);
		Assert.Single(game.All<MenuScreen>());
	}

	[Fact]
	public void HudIconsFollowTheCounts()
	{
		MyGame game = GameHarness.NewLevel(1, new PlayerData(0, 2));
		Level level = game.One<Level>();
		// Icons are the level's AnimSprite children, counted in x bands: 1700 to 2048 for lives, 0
		// to 1000 for rockets and 1000 to 1700 for pearls. Each count is read one frame after its
		// change.
		System.Func<float, float, int> icons = (from, to) => level.Children.OfType<AnimSprite>().Count(icon => icon.x >= from && icon.x < to);
		game.Frames(1);
		Assert.Equal(2, icons(1700, 2048));
		Assert.Equal(0, icons(0, 1000));

		game.Walk(Direction.Up, 2);
		game.Frames(1);
		Assert.Equal(1, icons(0, 1000));
		game.Walk(Direction.Left);
		game.Frames(1);
		Assert.Equal(1, icons(1000, 1700));
		game.Tap(Key.A);
		game.Frames(1);
		Assert.Equal(0, icons(0, 1000));
	}
}
