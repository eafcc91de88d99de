using System;
using GXPEngine;
using Waves.Model;
using Waves.Model.Functions;

/// <summary>
/// Flies a rocket in a fixed direction, one tile at a time, until it can no longer move or shares a
/// tile with an enemy. It then adds a sinking MountainRise to the MapModel at its tile and removes
/// itself on that Update. Enter and Update both try the next step, with a climb tolerance of 0.2.
/// </summary>
class Rocket : AnimSprite {
	private Level layerManager;
	private MapMovingBody _body;
	private Direction direction;
	private MapModel mapModel;
	private bool destroy = false;
	public Rocket(int col, int row, Level pLayerManager, MapModel mapModel,Direction pDirection) : base("assets/pickups.png", 6,3,-1)
	{
		SetOrigin(width / 2, height / 2);
		this.mapModel = mapModel;
		direction = pDirection;
		if(direction == Direction.Right || direction == Direction.Down) {
			SetFrame(12);
		} else SetFrame(13);
		if(direction == Direction.Left || direction == Direction.Down) Mirror(true,false);
		layerManager = pLayerManager;
		_body = new MapMovingBody(mapModel, new MapPos(col,row), this);
		_body.EnteredUnit += Enter;
		_body.TryMove(direction,0.2f);
	}
	
	public void Enter(object sender, MapPos pos) {
		// This runs inside the body's Update after the step ends, so the next step can start at
		// once.
		if(!_body.TryMove(direction,0.2f)
		|| mapModel.EnemyBodiesAt(pos).Count > 0
		) {
			Explode();
		}
	}

	public void Explode() {
		// The flag keeps several triggers in one Update from adding more than one dip.
		if(destroy) return;
		Console.WriteLine("Explode!");
		// A radius-5 dip, 1.5 deep at its peak, lasting one time unit.
		_body.MapModel.AddTempFunction(new MountainRise(_body.MapPos.col, _body.MapPos.row,1.0f).SetAmplitude(-1.5f));
		destroy = true;
	}

	public void Update() {
		_body.Update();
		if(mapModel.EnemyBodiesAt(_body.MapPos).Count > 0) Explode();
		if(!_body.IsMoving()) {
			if(!_body.TryMove(direction,0.2f)) {
				Explode();
			}
		}
		if(destroy) {
			Destroy();
			return;
		}
		Console.WriteLine("Updating rocket");
		layerManager.UpdateScreenPosition(this, _body.Col, _body.Row, _body.Height);
	}
}
