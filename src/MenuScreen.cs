/*
 * Shows the start image and switches the game state from key presses each frame. Enter or 1 to 7
 * start that level with a new PlayerData, 8 shows the game-over screen and 9 the win screen.
 */
using System;
using GXPEngine;				// initializing GXPEngine class library

// The main menu of the program. Press a number key to start a level.
class MenuScreen : Sprite
{
	public MenuScreen() : base ("assets/start.jpg") {
		scale = 1.4f;
	}

	public void Update() { 
		// A level number without a matching Level setting leads to the win screen instead.
		if (Input.GetKeyDown (Key.ALPHA_1)	||  Input.GetKeyDown (Key.ENTER))
			MyGame.GetMainGame ().SetState (MyGame.State.Playing, 1);
		if (Input.GetKeyDown (Key.ALPHA_2)) 
			MyGame.GetMainGame ().SetState (MyGame.State.Playing, 2);
		if (Input.GetKeyDown (Key.ALPHA_3)) 
			MyGame.GetMainGame ().SetState (MyGame.State.Playing, 3);
		if (Input.GetKeyDown (Key.ALPHA_4)) 
			MyGame.GetMainGame ().SetState (MyGame.State.Playing, 4);
		if (Input.GetKeyDown (Key.ALPHA_5)) 
			MyGame.GetMainGame ().SetState (MyGame.State.Playing, 5);
		if (Input.GetKeyDown (Key.ALPHA_6)) 
			MyGame.GetMainGame ().SetState (MyGame.State.Playing, 6);
		if (Input.GetKeyDown (Key.ALPHA_7)) 
			MyGame.GetMainGame ().SetState (MyGame.State.Playing, 7);
		if (Input.GetKeyDown (Key.ALPHA_8)) 
			MyGame.GetMainGame ().SetState (MyGame.State.GameOver,-1);
		if (Input.GetKeyDown (Key.ALPHA_9)) 
			MyGame.GetMainGame ().SetState (MyGame.State.Finished,-1);
	}

	~MenuScreen() {
		Console.WriteLine ("Destroying Menu screen game object");
	}
}
