using System;
using GXPEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps rows of HUD icons in step with the player's rocket, pearl and life counts, adding or
/// destroying icons at the end of each list on every Update. Icons are added to the HUD's parent,
/// so the HUD must have a parent before Update runs.
/// </summary>
class HUD : GameObject {
	private Player p1;
	private PlayerData p1Data;
	private List<AnimSprite> rockets;
	private List<AnimSprite> lives;
	private List<AnimSprite> pearls;
	public HUD(Player p1, PlayerData p1Data) {
		this.p1 = p1;
		this.p1Data = p1Data;
		rockets = new List<AnimSprite>();
		lives = new List<AnimSprite>();
		pearls = new List<AnimSprite>();
	}
	
	private void UpdateRockets() {
		while(p1.NumRockets < rockets.Count) {
			rockets[rockets.Count-1].Destroy();
			rockets.RemoveAt(rockets.Count-1);
		}
		while(p1.NumRockets > rockets.Count) {
			// Rockets run left to right from x=5, 100 apart.
			float x = 5 + 100 * rockets.Count;
			float y = 5;
			AnimSprite rocket = new AnimSprite("assets/pickups.png", 6,3,-1);
			rocket.SetFrame(12);
			
			rocket.x = x;
			rocket.y = y;
			parent.AddChild(rocket);
			rockets.Add(rocket);
		}
	}
	
	private void UpdateLives() {
		// The Count > 0 check keeps a negative life count from indexing an empty list.
		while(p1Data.Lives < lives.Count && lives.Count > 0) {
			lives[lives.Count-1].Destroy();
			lives.RemoveAt(lives.Count-1);
		}
		while(p1Data.Lives > lives.Count) {
			// Lives fill leftward from the scaled right edge: with XResolution 1280 and BaseScale
			// 2 the first sits at 540, the second at 440.
			float x = (Settings.GetInt("XResolution")/Settings.GetFloat("BaseScale")) - 100 * lives.Count - 100;
			float y = 5;
			AnimSprite life = new AnimSprite("assets/mestkever.png", 6,3,-1);
			life.SetFrame(0);
			
			life.x = x;
			life.y = y;
			parent.AddChild(life);
			lives.Add(life);
		}
	}
	
	private void UpdatePearls() {
		while(p1.NumPearls < pearls.Count) {
			pearls[pearls.Count-1].Destroy();
			pearls.RemoveAt(pearls.Count-1);
		}
		while(p1.NumPearls > pearls.Count) {
			// Pearls fill leftward starting 450 in from the scaled right edge.
			float x = (Settings.GetInt("XResolution")/Settings.GetFloat("BaseScale")) - 100 * pearls.Count - 450;
			float y = 5;
			AnimSprite pearl = new AnimSprite("assets/pickups.png", 6,3,-1);
			pearl.SetFrame(0);
			
			pearl.x = x;
			pearl.y = y;
			parent.AddChild(pearl);
			pearls.Add(pearl);
		}
	}
	
	public void Update() {
		UpdateRockets();
		UpdateLives();
		UpdatePearls();
	}
}
