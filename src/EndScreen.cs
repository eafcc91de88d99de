/*
 * Shows a full-screen win or death image, chosen by the win flag, and then hands control back to
 * the menu. The constructor records the current time. Each Update calls the main game's SetState
 * for the menu once Enter is pressed or 5000 time units have passed, and SetState destroys this
 * screen.
 */
using System.Drawing;
using GXPEngine;				// initializing GXPEngine class library
using Waves.Model;
using TiledMapParser;
using Waves.Model.Functions;

class EndScreen : Sprite {
	Grid[] grids;
	int numGrids = 4;
	int cols = 20;
	int rows = 20;

	MapDefinition mapDefinition;
	MapModel mapModel;
	Pivot[] isoLine;
	Map levelMap;


	int startTime;
	public EndScreen(bool win, PlayerData pData) : base(win?"assets/win.jpg":"assets/death.jpg") {
		startTime = Time.time;
		scale = 1.4f;
	}

	void SpawnLevel() {
		mapDefinition = new MapDefinition (cols, rows);

		mapModel = new MapModel (mapDefinition);

		isoLine = new Pivot[rows+cols+numGrids-2];
		for (int i = 0; i < rows+cols+numGrids-2; i++) {
			isoLine [i] = new Pivot ();
			isoLine [i].x = 400;
			isoLine [i].y = -200;
			AddChild (isoLine [i]);
		}

		for (int row=0; row<rows; row++) {
			for (int col=0; col<cols; col++) {
				for (int z=0; z<numGrids; z++) {
					if (grids [z] [row, col] != 0) {
						WaveTile tile = new WaveTile (mapModel, row, col, z, "assets/"+levelMap.TileSets[0].Image.FileName, levelMap.TileSets[0].Columns, levelMap.TileSets[0].Rows);
						tile.SetFrame (grids [z] [row, col] - 1);
						isoLine [row + col].AddChild (tile);
						tile.x = row * 64 - col * 64;
					}
				}
			}
		}
	}

	public void Update() {
		// Time.time counts milliseconds, so without Enter the screen stays up for about five
		// seconds.
		if (Input.GetKeyDown (Key.ENTER) || Time.time > startTime+5000)
			MyGame.GetMainGame ().SetState (MyGame.State.Menu);
	}

}
