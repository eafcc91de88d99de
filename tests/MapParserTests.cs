/*
 * Reads Tiled map XML through MapParser and checks tile sets, layers, objects and their typed
 * properties, both directly and after a write and re-read. It also checks how Grid reads a layer's
 * CSV and what it returns for cells outside the layer.
 */
using System.IO;
using TiledMapParser;
using Xunit;

public class MapParserTests
{
	/// <summary>
	/// All three layers hold the same 3 by 2 data. One has a BoundaryTile property, one has a
	/// BoundaryWidth property, and one has an unparsable x cell. The Pickup object has int, float
	/// and untyped properties; the Player object has none.
	/// </summary>
	const string MapText = @"<?xml version=""1.0""?>
<map>
 <tileset firstgid=""1"" tilecount=""6"" columns=""3""><image source=""t.png""/></tileset>
 <layer name=""edge"" width=""3"" height=""2""><properties><property name=""BoundaryTile"" type=""int"" value=""7""/></properties><data encoding=""csv"">
1,2,3,
4,5,6
</data></layer>
 <layer name=""wrap"" width=""3"" height=""2""><properties><property name=""BoundaryWidth"" type=""int"" value=""2""/></properties><data encoding=""csv"">
1,2,3,
4,5,6
</data></layer>
 <layer name=""bad"" width=""3"" height=""2""><data encoding=""csv"">
1,2,3,
4,x,6
</data></layer>
 <objectgroup name=""things"">
  <object id=""1"" type=""Pickup"" x=""64"" y=""128""><properties><property name=""type"" type=""int"" value=""3""/><property name=""speed"" type=""float"" value=""2.5""/><property name=""label"" value=""hi""/></properties></object>
  <object id=""2"" type=""Player"" x=""0"" y=""0""/>
 </objectgroup>
</map>";

	static Map Read(string text)
	{
		// ReadMap takes a path, so the text goes into a fresh temp file.
		string file = Path.GetTempFileName();
		File.WriteAllText(file, text);
		return MapParser.ReadMap(file);
	}

	[Fact]
	public void ReadsAndWritesTiledMapsWithPropertyLookUps()
	{
		Map map = Read(MapText);
		string file = Path.GetTempFileName();
		MapParser.WriteMap(file, map);
		// The assertions run on the re-read map, so they cover WriteMap as well.
		map = MapParser.ReadMap(file);

		Assert.Equal("t.png", map.TileSets[0].Image.FileName);
		Assert.Equal(3, map.TileSets[0].Columns);
		// Rows is 2 though the XML gives only tilecount 6 and columns 3, which is 6 / 3.
		Assert.Equal(2, map.TileSets[0].Rows);
		Assert.Equal(3, map.Layers.Length);
		Assert.Equal("\n1,2,3,\n4,5,6\n", map.Layers[0].Data.innerXML);
		Assert.EndsWith("Data:\n1,2,3,\n4,x,6\n", map.Layers[2].ToString());
		TiledObject pickup = map.ObjectGroups[0].Objects[0], player = map.ObjectGroups[0].Objects[1];
		Assert.Equal("Pickup", pickup.Type);
		Assert.Equal(128f, pickup.Y);
		Assert.Equal(3, pickup.GetIntProperty("type"));
		// GetIntProperty on a float property gives the supplied default, 9. Player's missing type
		// reads 1.
		Assert.Equal(9, pickup.GetIntProperty("speed", 9));
		Assert.Equal(2.5f, pickup.GetFloatProperty("speed"));
		Assert.Equal("hi", pickup.GetStringProperty("label"));
		Assert.Equal("none", pickup.GetStringProperty("missing", "none"));
		Assert.True(pickup.HasProperty("type", "int"));
		Assert.False(pickup.HasProperty("type", "float"));
		Assert.Equal(1, player.GetIntProperty("type"));
		Assert.False(player.HasProperty("type", "int"));
	}

	[Fact]
	public void GridReadsTheCsvAndAppliesItsBoundaryRules()
	{
		Map map = Read(MapText);
		Grid edge = new Grid(map.Layers[0]), wrap = new Grid(map.Layers[1]), bad = new Grid(map.Layers[2]);

		Assert.Equal(2, edge.Rows);
		Assert.Equal(3, edge.Cols);
		// The indexer takes column, then row, so edge[2, 1] is the last cell, 6. Cells outside the
		// edge grid read its BoundaryTile, 7.
		Assert.Equal(1, edge[0, 0]);
		Assert.Equal(6, edge[2, 1]);
		Assert.Equal(7, edge[3, 0]);
		Assert.Equal(7, edge[0, -1]);

		// With BoundaryWidth 2, outside cells read back from the grid: columns -1 and 3 of row 0
		// both give column 1's value, 2.
		Assert.Equal(2, wrap[-1, 0]);
		Assert.Equal(2, wrap[3, 0]);
		Assert.Equal(6, wrap[4, 1]);
		Assert.Equal(4, wrap[0, -1]);

		// The bad layer keeps the cells that parse; the x cell reads 0, and so does a cell far
		// outside.
		Assert.Equal(3, bad[2, 0]);
		Assert.Equal(4, bad[0, 1]);
		Assert.Equal(0, bad[2, 1]);
		Assert.Equal(0, bad[5, 5]);
	}
}
