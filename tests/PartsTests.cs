/*
 * Tests the smaller parts on their own: the menu's keys and delayed action, TextObject drawing,
 * IntegerFieldDisplay, Vec2 maths, ColorLerp, MapModelMibelio heights and the PlayerData counters.
 * Drawn output is checked by reading pixels from bitmaps, mostly through Columns, which lists the
 * x positions where a colour appears.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Generic;
using GXPEngine;
using Physics;
using Xunit;

public class PartsTests
{
	static Font font = new Font(FontFamily.GenericSansSerif, 18, FontStyle.Bold);

	// The columns that hold a pixel of the colour.
	static int[] Columns(Sprite canvas, Color colour)
	{
		// Pixels are compared by ToArgb because Color equality also compares names, so
		// Color.Yellow would not equal a pixel read back with the same ARGB.
		Bitmap bitmap = canvas.bitmap;
		return Enumerable.Range(0, bitmap.Width).Where(x => Enumerable.Range(0, bitmap.Height).Any(y => bitmap.GetPixel(x, y).ToArgb() == colour.ToArgb())).ToArray();
	}

	[Fact]
	public void MenuRunsTheFirstEnabledChoiceFortyUpdatesLater()
	{
		// A bare Game is enough, since the menu only needs a tree that Step updates.
		var game = new Game(10, 10, false, false);
		var chosen = new List<string>();
		var menu = new Menu("Title", new[] {
			new MenuOption("Play", () => chosen.Add("play")),
			new MenuOption("Locked", () => chosen.Add("locked")).SetEnabled(false),
			new MenuOption("Quit", () => chosen.Add("quit")) }, 300, 30);
		game.AddChild(menu);

		// ONE + 1 picks the second option, which is disabled. After 45 frames nothing has run, and
		// the menu is still attached.
		game.Tap(Key.ONE + 1);
		game.Frames(45);
		Assert.Empty(chosen);
		Assert.Same(game, menu.parent);

		// The first choice wins and the later key is ignored. The Play text, TextObject 1, turns
		// yellow, and the Quit text, TextObject 3, does not.
		game.Tap(Key.ONE);
		game.Tap(Key.ONE + 2);
		Assert.NotEmpty(Columns(menu.Children.OfType<TextObject>().ElementAt(1), Color.Yellow));
		Assert.Empty(Columns(menu.Children.OfType<TextObject>().ElementAt(3), Color.Yellow));
		// Counting from the update that read ONE, 40 more updates leave the choice unrun. The 41st
		// runs Play and takes the menu out of the tree.
		game.Frames(39);
		Assert.Empty(chosen);
		game.Frames(1);
		Assert.Equal(new[] { "play" }, chosen.ToArray());
		Assert.Null(menu.parent);
	}

	[Fact]
	public void TextObjectDrawsColoursAlignmentAndShrinksToFit()
	{
		// The setters return the TextObject, so they chain. The blue background reaches the corner
		// pixel (199, 39), and a transparent background leaves that pixel at alpha 0. Update is
		// called before any pixels are read.
		var boxed = new TextObject(200, 40, "Hi", font).SetTextColor(Color.Red).SetBackgroundColor(Color.Blue);
		boxed.Update();
		Assert.Equal(Color.Blue.ToArgb(), boxed.bitmap.GetPixel(199, 39).ToArgb());
		Assert.NotEmpty(Columns(boxed, Color.Red));

		var clear = new TextObject(200, 40, "Hi", font).SetTransparentBackground().SetTextColor(Color.Red);
		clear.Update();
		Assert.Equal(0, clear.bitmap.GetPixel(199, 39).A);
		Assert.NotEmpty(Columns(clear, Color.Red));

		var left = new TextObject(200, 40, "Hi", font);
		var centre = new TextObject(200, 40, "Hi", font).SetHorizontalAlignment(HorizontalAlignment.Center);
		var right = new TextObject(200, 40, "Hi", font).SetHorizontalAlignment(HorizontalAlignment.Right);
		foreach (TextObject text in new[] { left, centre, right }) text.Update();
		// Alignment starts the text at its value times half the free space. For text w wide in 200
		// pixels, centred starts past 60 when w < 80, and right-aligned starts past 140 when w <
		// 60.
		int[] starts = new[] { left, centre, right }.Select(text => Columns(text, Color.White).First()).ToArray();
		Assert.True(starts[0] < 10 && starts[1] > 60 && starts[2] > 140, string.Join(",", starts));

		string longText = "Unbelievablylongwords";
		var clipped = new TextObject(80, 20, longText, font);
		var fitted = new TextObject(80, 20, longText, font).SetScaleTextToFit(true);
		clipped.Update();
		fitted.Update();
		// Counts the rows that hold any non-transparent pixel. The fitted text must use fewer than
		// half as many rows as the clipped text.
		System.Func<TextObject, int> inkedRows = text => Enumerable.Range(0, 20).Count(y => Enumerable.Range(0, 80).Any(x => text.bitmap.GetPixel(x, y).A > 0));
		Assert.True(inkedRows(fitted) * 2 < inkedRows(clipped), inkedRows(fitted) + " " + inkedRows(clipped));
		Assert.NotEmpty(Columns(fitted, Color.White));

		SizeF size = boxed.graphics.MeasureString(longText, font);
		// The size is the measured text plus twice the padding on each side, rounded up: width + 2
		// * 3 and height + 2 * 2.
		TextObject sized = TextObject.CreateSizedTextObject(boxed.graphics, longText, font, new SizeF(3, 2));
		Assert.Equal(Mathf.Ceiling(size.Width + 6), sized.width);
		Assert.Equal(Mathf.Ceiling(size.Height + 4), sized.height);
	}

	[Fact]
	public void IntegerFieldDisplayDrawsItsValueBesideTheLabel()
	{
		var field = new IntegerFieldDisplay("Score:");
		TextObject label = field.Children.OfType<TextObject>().Single();
		label.Update();
		Assert.NotEmpty(Columns(label, Color.White));
		int[] zero = Columns(field, Color.White);
		// The digits are drawn on the field's own bitmap, right of the label child. 4711 reaches
		// further right than 0, and Reset brings back exactly the columns that 0 used.
		Assert.True(zero.First() >= label.width);

		field.Value = 4711;
		int[] drawn = Columns(field, Color.White);
		Assert.True(drawn.Last() > zero.Last() && drawn.First() >= label.width);
		field.Reset();
		Assert.Equal(zero, Columns(field, Color.White));
	}

	static void Near(float x, float y, Vec2 v)
	{
		Assert.True(System.Math.Abs(v.x - x) < 1e-4 && System.Math.Abs(v.y - y) < 1e-4, v.ToString());
	}

	[Fact]
	public void Vec2ComputesArithmeticAnglesAndLines()
	{
		Vec2 a = new Vec2(1, 2), b = new Vec2(3, 4);
		// a * b on two vectors is the dot product, 1 * 3 + 2 * 4 = 11. Near(1, 2, a) then shows
		// that none of the operators changed a. Normalising zero gives zero.
		Near(4, 6, a + b);
		Near(-2, -2, a - b);
		Near(2, 4, a * 2);
		Near(3, 6, 3 * a);
		Assert.Equal(11, a * b);
		Near(1, 2, a);
		Assert.Equal(5, b.Length());
		Near(0.6f, 0.8f, b.Clone().Normalize());
		Near(0, 0, Vec2.zero.Normalize());

		// SetAngleDegrees keeps the length, 5. Angles turn from +x towards +y.
		// ReverseNormal(false) keeps the length, 2. Reflect with 0.5 turns -4 into 2 and keeps the
		// 3 along the surface.
		Near(5, 0, new Vec2(0, 5).SetAngleDegrees(0));
		Assert.Equal(90, new Vec2(0, 1).GetAngleDegrees(), 3);
		Near(0, 1, new Vec2(1, 0).RotateDegrees(90));
		Near(1, 1, new Vec2(2, 0).RotateAroundDegrees(new Vec2(1, 0), 90));
		Near(0, 1, new Vec2(2, 0).Normal());
		Near(0, -2, new Vec2(2, 0).ReverseNormal(false));
		Near(3, 4, new Vec2(3, -4).Reflect(new Vec2(0, 1)));
		Near(3, 2, new Vec2(3, -4).Reflect(new Vec2(0, 1), 0.5f));

		Vec2 origin = Vec2.zero, xAxis = new Vec2(1, 0);
		// DistanceToLine is signed. LineLineIntersection takes a start and a direction: the
		// vertical line through (2, -1) meets the x axis at (2, 0), and parallel directions give
		// null. LiesBetween checks the projection, so (2, 5) counts.
		Assert.Equal(3, new Vec2(5, 3).DistanceToLine(origin, xAxis), 4);
		Assert.Equal(-3, new Vec2(5, -3).DistanceToLine(origin, xAxis), 4);
		Near(5, 0, new Vec2(5, 3).ProjectOntoLine(origin, xAxis));
		Near(2, 0, Vec2.LineLineIntersection(origin, xAxis, new Vec2(2, -1), new Vec2(0, 1)));
		Assert.Null(Vec2.LineLineIntersection(origin, xAxis, new Vec2(0, 1), new Vec2(2, 0)));
		Assert.True(new Vec2(2, 5).LiesBetween(origin, new Vec2(4, 0)));
		Assert.False(new Vec2(5, 0).LiesBetween(origin, new Vec2(4, 0)));
	}

	[Fact]
	public void ColorLerpMixesEachByteByTheWeight()
	{
		// The weight goes to the first colour, and results are cut down to whole bytes. 0x80 *
		// 0.25 = 0x20, 0xFF * 0.25 = 63.75, giving 0x3F, 0xFF * 0.75 = 191.25, giving 0xBF, and
		// 0x40 * 0.75 = 0x30.
		Assert.Equal(0x203FBF30u, ColorLerp.InterpolateColor(0x80FF0000, 0x0000FF40, 0.25f));
		Assert.Equal(0x80FF0000u, ColorLerp.InterpolateColor(0x80FF0000, 0x0000FF40, 1));
	}

	[Fact]
	public void MapModelMibelioGivesWavyGroundHeightsAndMoves()
	{
		// Heights stay within 0.2 of the base height, and (0.5, 0.5) already reads cell (1, 1). A
		// move down from the raised cell is allowed, and a move up onto it is not.
		var map = new MapModelMibelio(3, 3);
		map.SetBaseHeight(1, 1, 2);
		Assert.InRange(map.GetGroundHeight(1, 1), 1.8f, 2.2f);
		Assert.InRange(map.GetGroundHeight(0, 2), -0.2f, 0.2f);
		Assert.InRange(map.GetGroundHeight(0.5f, 0.5f), 1.8f, 2.2f);
		Assert.InRange(map.GetGroundHeight(0f, 0f), -0.2f, 0.2f);
		Assert.True(map.CanMove(1, 1, -1, 0));
		Assert.False(map.CanMove(0, 1, 1, 0));
	}

	[Fact]
	public void PlayerDataKeepsScoreLevelScoreAndLives()
	{
		// The object starts with score 10 and 3 lives. ResetLevelScore(true) also takes the
		// level's 4 points back off the score, 19 - 4 = 15.
		var data = new PlayerData(10, 3);
		data.AddScore(5);
		Assert.Equal(15, data.Score);
		Assert.Equal(5, data.LevelScore);
		data.ResetLevelScore();
		Assert.Equal(15, data.Score);
		Assert.Equal(0, data.LevelScore);
		data.AddScore(4);
		data.ResetLevelScore(true);
		Assert.Equal(15, data.Score);
		Assert.Equal(0, data.LevelScore);
		data.ResetScore();
		Assert.Equal(0, data.Score);
		Assert.Equal(3, data.Lives);
	}
}
