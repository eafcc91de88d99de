using System;
using GXPEngine;
using Waves.Model;
using GameJam;

/// <summary>
/// Shows a pickup on one map tile and reacts when the player steps onto it. A StaticBody registers
/// the tile with the MapModel, whose player-entering check raises BodyVisited. The handler credits
/// pearls or rockets, or shows hint text, and marks collectable types for removal; the next Update
/// then destroys the sprite and frees the tile.
/// </summary>
class Pickup : AnimSprite {
	private Level _layerManager;
	private StaticBody _body;
	private int startFrame;
	private int CurrentFrame = 0;
	private int frameTimer = 0;
	private int maxFrameTimer = 5;
	private bool animates = true;
	private bool _destroy = false;
	private int _type;
	
	public Pickup(int col, int row, int type, Level pLayerManager, MapModel mapModel) :
	base("assets/pickups.png", 6,3,-1) {
		SetOrigin(width/2, height/2);
		// Types 1, 2 and 3 start at frames 0, 6 and 12; every type above 3 uses frame 14.
		startFrame = (type - 1) * 6;
		if(type > 3) startFrame = 14;
		SetFrame(startFrame);
		// The rocket type keeps a single still frame.
		if(type == 3) animates = false;
		this._type = type;
		_layerManager = pLayerManager;
		_body = new StaticBody(mapModel, new MapPos(col,row), this);
		_body.BodyVisited += PickupVisited;
	}
	
	public override void Destroy() {
		// Unsubscribing and removing the StaticBody frees the tile so another static body can be
		// placed there.
		_body.BodyVisited -= PickupVisited;
		_body.Destroy();
		base.Destroy();
	}

	public void Update() {
		if(_destroy) {
			// Destruction is deferred to here, outside the map model's visit dispatch.
			Destroy();
			return;
		}
		if(animates) {
			frameTimer++;
			if(frameTimer == maxFrameTimer) {
				frameTimer = 0;
				CurrentFrame++;
				// Animated pickups loop over six frames from startFrame, one step every 5 updates.
				if(CurrentFrame == 6) {
					CurrentFrame = 0;
				}

				SetFrame(startFrame + CurrentFrame);
			}
		}

		_layerManager.UpdateScreenPosition(this, _body.MapPos.col, _body.MapPos.row, _body.Height);
	}
	
	public void PickupVisited(object sender, MapMovingBody playerBody) {
		Console.WriteLine("Picked up Pickup[type={0}]",_type);
		// Types below 3 count as pearls; the hint text appears only for the first pearl.
		if(_type < 3) {
				Console.WriteLine("Picked up pearl");
				if(((Player)playerBody.Owner).NumPearls == 0) {
					_layerManager.AddChild(new ShowTextAnimation("You picked up a pearl\nCollect them all!",_layerManager));
				}
				((Player) playerBody.Owner).NumPearls++;
				_destroy = true;
		}
		if(_type == 3) {
				Console.WriteLine("Picked up rocket");
				if(((Player)playerBody.Owner).NumRockets == 0) {
					_layerManager.AddChild(new ShowTextAnimation("You picked up a rocket\nFire it with 'A'",_layerManager));
				}
				((Player) playerBody.Owner).NumRockets++;
				_destroy = true;
		}
		// Type 4 shows hints and is not destroyed, so it fires on every visit.
		if(_type == 4) {
			_layerManager.AddChild(new ShowTextAnimation(new string[]{"The ground is moving\nYou can only move downhill","You can also make waves\nUse Space and 'S'"},_layerManager));
		}
	}
}
