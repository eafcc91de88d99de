/*
 * Builds one playable level from the Tiled map named by the Level<n> setting and runs it each
 * frame. Each map layer becomes a Grid, and a .logic file maps tile numbers to flexibility for the
 * MapModel that drives the waves. Tiles and objects hang under one pivot per col+row diagonal, so
 * higher diagonals are drawn over lower ones. Update checks for completion and respawn, eases the
 * camera and advances wave time.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using GXPEngine;
using Physics;
using Waves.Model;
using Waves.Model.Functions;
using TiledMapParser;
using GameJam;

// Levels are imported from another file, have graphics, which are affected by the actions
// of the player.
public class Level : GameObject
{
	Player p1;
	PlayerData p1Data;
	Grid[] grids;
	int numGrids = 4;
	int cols = 20;
	int rows = 20;
	float cameraSpeed = 0.1f;
	Vec2 cameraPosition;
	MapDefinition mapDefinition;
	MapModel mapModel;
	Pivot[] isoLine;
	Map levelMap;

	int[] tileType;

	public bool checkRespawn = false;
	bool loadNextLevel = false;

	int currentLevel;
	int totalPickups = 0;

	public Level(int levelNum, PlayerData pData) {
		currentLevel = levelNum;
		p1Data = pData;

		levelMap = TiledMapParser.MapParser.ReadMap("assets/"+Settings.GetString ("Level"+levelNum));

		LoadTileLogic (levelMap); // Reads the tile logic and sets tileType to a proper array


		numGrids = levelMap.Layers.Length;
		grids = new Grid[numGrids];
		for (int i=0; i<numGrids; i++) {
			grids [i] = new Grid (levelMap.Layers [i]);
		}
		// Rows and cols come from layer 0 alone.
		rows = grids [0].Rows;
		cols = grids [0].Cols;

		// SpawnObjects needs the mapModel that SpawnLevel creates, and the HUD needs the p1 that
		// SpawnObjects sets.
		SpawnLevel();
		SpawnObjects();

		AddChild (new HUD(p1,p1Data));
	}

	TextField currentMessage = null;

	public void DisplayMessage(string message, int boxWidth){
		if (currentMessage != null) RemoveMessage ();
		string[] breaks = message.Split (new Char[]{ '\n' });
		
		// At most one message exists at a time. The box gets 80 pixels per line, so two lines give
		// 160. It sits on the parent, centered across and three quarters down the screen in
		// unscaled units.
		currentMessage = new TextField (boxWidth, 80*breaks.Length);

		currentMessage.text = message;
		currentMessage.textColor = Color.White;

		if (parent != null) parent.AddChild (currentMessage);

		currentMessage.x = Settings.GetInt("XResolution") / (2 * Settings.GetFloat("BaseScale")) - currentMessage.width / 2;
		currentMessage.y = 3*Settings.GetInt("YResolution") / (4 * Settings.GetFloat("BaseScale")) - currentMessage.height / 2;
	}

	public void RemoveMessage(){
		if (currentMessage != null) {
			currentMessage.Destroy ();
			currentMessage = null;
		}
	}

	protected override void OnDestroy ()
	{
		// The message is a child of the parent, so it is destroyed here to keep it from outliving
		// the level.
		if (currentMessage != null) Console.WriteLine ("WARNING: removed a message after level destroy!");
		RemoveMessage ();
	}

	void CheckRespawn(){
		checkRespawn = false;
		p1Data.Lives--;
		// Each call costs one life. Only at -1 does the game end; otherwise the same level reloads
		// with the same PlayerData.
		if (p1Data.Lives == -1) { // all 3 lives lost
			MyGame.GetMainGame ().SetState (MyGame.State.GameOver);
		} else {
			MyGame.GetMainGame ().SetState (MyGame.State.Playing, currentLevel, p1Data);
		}
	}

	void LoadNextLevel(){
		if (currentLevel == Settings.GetInt ("NumberOfLevels"))
			MyGame.GetMainGame ().SetState (MyGame.State.Finished, 0, p1Data);
		else
			MyGame.GetMainGame ().SetState (MyGame.State.Playing, currentLevel + 1, p1Data);
	}

	void SpawnLevel() {
		mapDefinition = new MapDefinition (cols, rows);
		for (int col=0; col<cols; col++) {
			for (int row=0; row<rows; row++) {
				// Read out the grids from top to bottom
				for (int z=numGrids-1; z>=0; z--) {
					if (grids [z] [col, row] != 0) {
						mapDefinition.SetBaseHeightAt (col, row, z + 1);
						mapDefinition.SetFlexibilityAt (col, row, tileType[grids [z] [col, row]]);
						break;
					}
				}
			}
		}

		mapModel = new MapModel (mapDefinition);
		mapModel.AddFunction (new PointWave (5, 5).SetWaveLength(20).SetFrequency(0.4f));
		mapModel.PlayerDeath += PlayerDied;

		// One pivot per diagonal, so tiles and objects are drawn in the right order
		int numLines = rows + cols + numGrids - 2;
		isoLine = new Pivot[numLines];
		for (int line = 0; line < numLines; line++) {
			isoLine [line] = new Pivot ();
			isoLine [line].x = 400;
			isoLine [line].y = -200;
			AddChild (isoLine [line]);
		}

		for (int col=0; col<cols; col++) {
			for (int row=0; row<rows; row++) {
				for (int z=0; z<numGrids; z++) {
					if (grids [z] [col, row] != 0) {
						WaveTile waveTile = new WaveTile (mapModel, col, row, z, "assets/"+levelMap.TileSets[0].Image.FileName, levelMap.TileSets[0].Columns, levelMap.TileSets[0].Rows);
						// Tiled numbers tiles from 1 with 0 as empty, hence the minus one. Every
						// non-empty layer cell gets its own tile.
						waveTile.SetFrame (grids [z] [col, row] - 1);
						isoLine [col + row].AddChild (waveTile);
						waveTile.x = col * 64 - row * 64;
					}
				}
			}
		}
	}

	void SpawnObjects()
	{
		List<Enemy> enemies = new List<Enemy> ();

		if (levelMap.ObjectGroups == null) Console.WriteLine ("WARNING: No object group (=no player) in level.");
		else {
			foreach (ObjectGroup group in levelMap.ObjectGroups) {
				foreach (TiledObject obj in group.Objects ?? new TiledObject[0]) {
					switch (obj.Type) {
					case "Player":
						if (p1 != null) Console.WriteLine ("WARNING: Multiple players in game!");
						// Pixel positions are divided by the 64-pixel tile size and floored to a
						// cell, so X 200 gives column 3.
						p1 = new Player (Mathf.Floor (obj.X/ 64), Mathf.Floor (obj.Y/ 64), this, mapModel);
						AddChild (p1);
						break;
					case "Enemy":
						Enemy newEnemy = new Enemy (Mathf.Floor (obj.X/ 64), Mathf.Floor (obj.Y/ 64), this, mapModel);
						AddChild (newEnemy);
						enemies.Add (newEnemy);
						break;
					case "Pickup":
						Console.WriteLine ("Adding pickup");
						int newtype = obj.GetIntProperty ("type",1);
						Pickup newPickup = new Pickup (Mathf.Floor (obj.X/ 64), Mathf.Floor (obj.Y/ 64), newtype, this, mapModel);
						AddChild (newPickup);
						// Only types 1 and 2 count toward the pearl total that Update waits for.
						if (newtype == 1 || newtype == 2) totalPickups++;
						break;
					default:
						break;
					}
				}
			}
			if (p1 != null) {
				cameraPosition = new Vec2 (p1.x, p1.y);
				foreach (Enemy e in enemies)
					e.SetTarget (p1);
			} else {
				Console.WriteLine ("WARNING: No player in level (this will be boring...)");
				cameraPosition = Vec2.zero;
			}
		}

	}

	private void LoadTileLogic(Map map){
		string tileSetImageFile = map.TileSets[0].Image.FileName;
		//assets/ we want to strip the png part
		string logicFile = "assets/"+tileSetImageFile.Substring(0,tileSetImageFile.IndexOf ('.'))+".logic";
		Console.WriteLine ("Reading logic file: "+logicFile);


		//Read the file
		StreamReader input = new StreamReader (logicFile);
		string file = input.ReadToEnd ();
		input.Close ();
		Console.WriteLine ("I just read:\n"+file);

		// Get all integers
		string[] data = file.Split (new Char []{'\n',','},10000);
		Console.WriteLine (" Number of integers: "+data.Length);

		// Load into array
		int tileCount = map.TileSets[0].TileCount;
		tileType = new int[tileCount+1];
		// Slot 0 is the empty tile, so tileType is indexed directly by Tiled tile numbers.
		tileType [0] = 0;
		for (int i=0; i<tileCount; i++) {
			tileType [i + 1] = Int32.Parse (data [i]);
			Console.Write (tileType [i + 1]);
		}
	}

	/// <summary>
	/// For example, logic (2.4, 3.6, 1) rounds to diagonal 2+4=6 and lands at x -76.8, y 128. A
	/// diagonal out of range leaves the parent unchanged.
	/// </summary>
	public void UpdateScreenPosition(GameObject obj, float logicX, float logicY, float logicZ) {
		int rX = Mathf.Round (logicX);
		int rY = Mathf.Round (logicY);
		int sum = rX + rY;
		if (sum >= 0 && sum < isoLine.Length)
			isoLine [sum].AddChild (obj);
		obj.x = logicX * 64 - logicY * 64;
		obj.y = logicX * 32 + logicY * 32 - logicZ * 64;
	}

	public void Update() {
		// A level with no counted pickups ends on its first Update, since 0 pearls equals 0.
		if (p1 != null && p1.NumPearls == totalPickups){
			loadNextLevel = true;
		}
		if (loadNextLevel) LoadNextLevel ();
		if (checkRespawn) CheckRespawn ();
		if (p1 != null) {
			Vec2 pos = p1.GetPosition ();
			// The camera moves 10% of the way toward the player's isometric position each frame.
			// Every pivot is shifted so that point sits at the screen center.
			cameraPosition = cameraPosition * (1 - cameraSpeed) + new Vec2 (pos.x * 64 - pos.y * 64, pos.x * 32 + pos.y * 32) * cameraSpeed;
		}
		for (int i = 0; i < isoLine.Length; i++) {
			isoLine [i].x = Settings.GetInt("XResolution") / (2 * Settings.GetFloat("BaseScale")) - cameraPosition.x;
			isoLine [i].y = Settings.GetInt("YResolution") / (2 * Settings.GetFloat("BaseScale")) - cameraPosition.y;
		}
		mapModel.Time += 0.01f;
	}

	public void PlayerDied(object sender, MapMovingBody player){
		Console.WriteLine ("Player died!");
		p1.Die ();
		AddChild (new PlayerDeathAnimation (this));
	}
}
