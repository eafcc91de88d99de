/*
 * Creates the single game window, sized and scaled from the settings, and keeps one main child at
 * a time: menu, level or end screen. StartGame loads Settings before constructing, because the
 * base constructor reads the resolution and fullscreen values. A second instance throws. SetState
 * always destroys the current child before building the next one.
 */
using System;
using GXPEngine;
using GXPEngine.Core;

class MyGame : Game
{
	public static MyGame MainGame = null;
	
	State currentState;
	GameObject mainChild;
	
	public static MyGame GetMainGame()
	{
		return MainGame;
	}
	
	public static void StartGame() 
	{
		Settings.Load ();
		Console.WriteLine ("Settings: level7? {0} level8?: {1}", Settings.HasString ("Level7"), Settings.HasString ("Level8"));
		MyGame myGame = new MyGame();
		myGame.Start();
		// start the game loop
	}
	public enum State {Menu=0, Playing=1, GameOver=2, Finished=3};
	int lastLevel = 0;
	bool slow = false;
	public MyGame () : base(Settings.GetInt("XResolution"), Settings.GetInt("YResolution"), Settings.GetBool("FullScreen"), false)
	{
		if (MainGame != null) throw new Exception ("There can only be one MyGame instance");
		MainGame = this;
		scale = Settings.GetFloat("BaseScale");
		SetState(State.Menu);
	}

	public void SetState(State newState, int value = -1, PlayerData player1 = null)
	{
		if (mainChild != null) {
			RemoveChild (mainChild);
			mainChild.Destroy();
			mainChild = null;
		}
		switch (newState) {
		case State.Menu:
			LoadMenu ();
			break;
		case State.Playing:
			// A new PlayerData starts with score 0 and 3 lives. A passed one keeps its total score
			// and lives, but its level score is zeroed.
			if (player1 == null) player1 = new PlayerData(0,3);
			else player1.ResetLevelScore();
			// After level 2, value 0 loads level 3.
			if (value == 0) value = lastLevel + 1; //level 0: the next level
			if (!Settings.HasString ("Level" + value)) LoadEndScreen(true,player1);
			else LoadLevel (value,player1);
			break;
		case State.GameOver:
			LoadEndScreen(false,player1);
			break;
		case State.Finished:
			LoadEndScreen(true,player1);
			break;
		}
	}

	void LoadMenu()
	{
		currentState = State.Menu;
		mainChild = new MenuScreen();
		AddChild(mainChild);
	}

	void LoadLevel(int levelNumber, PlayerData data)
	{
		currentState = State.Playing;
		lastLevel = levelNumber;
		mainChild = new Level(levelNumber, data);
		AddChild(mainChild);
	}

	void LoadEndScreen(bool won, PlayerData pData)
	{
		currentState = won ? State.Finished : State.GameOver;
		mainChild = new EndScreen (won, pData);
		AddChild (mainChild);
	}
	
	public void Update()
	{
	}
}
