/*
 * A player sprite driven by a MapMovingBody on the wave map. Each Update reads the keys, turns or
 * moves the body, may start a shockwave, mountain or rocket, then runs the body and lets the Level
 * place the sprite. The body's Turned event picks the frame row and mirroring, and its EnteredUnit
 * event reports death on a cell of base height zero.
 */
using System;
using GXPEngine;
using Physics;
using Waves.Model;
using Waves.Model.Functions;

class Player : AnimSprite
{
	Level layerManager;
	MapMovingBody _body;
	Vec2 myPosition;
	MapModel mapModel;
	int frameTimer = 0;
	int maxFrameTimer = 5;
	int baseFrame;
	int CurrentFrame;
	private int _numRockets;
	private int _numPearls;
	private float _mountainCharge;
	bool dead = false;

	public MapMovingBody Body {
		get { return _body; }
	}

	/// <summary>
	/// Each counter below raises this event only when its value actually changes.
	/// </summary>
	public event PlayerEvent PlayerStatusChanged;

	public int NumRockets { 
		get { return _numRockets; }
		set {
			if (value != _numRockets) {
				_numRockets = value;
				if (PlayerStatusChanged != null) {
					PlayerStatusChanged (this, _body);
				}
			}
		}
	}

	public int NumPearls { 
		get { return _numPearls; }
		set {
			if (value != _numPearls) {
				_numPearls = value;
				if (PlayerStatusChanged != null) {
					PlayerStatusChanged (this, _body);
				}
			}
		}
	}

	public float MountainCharge { 
		get { return _mountainCharge; }
		private set {
			if (value != _mountainCharge) {
				_mountainCharge = value;
				if (PlayerStatusChanged != null) {
					PlayerStatusChanged (this, _body);
				}
			}
		}
	}

	public Player(int col, int row, Level pLayerManager, MapModel mapModel) : base(
		"assets/"+Settings.GetString("PlayerSprite"), Settings.GetInt("PlayerSpriteColumns"), Settings.GetInt("PlayerSpriteRows"), -1)
	{
		SetOrigin (width / 2, height / 2);
		scale = 0.8f;

		this.mapModel = mapModel;
		baseFrame = 7;
		Mirror (true, false);

		layerManager = pLayerManager;

		_body = new MapMovingBody(mapModel, new MapPos(col, row), this);
		_body.Turned += Turned;
		_body.EnteredUnit += Enter;

		_body.Speed = Settings.GetFloat("PlayerSpeed");
		mapModel.AddPlayerBody (_body);

		myPosition = Vec2.zero;
	}

	/// <summary>
	/// The body is removed from the map model before the sprite goes.
	/// </summary>
	public override void Destroy ()
	{
		_body.MapModel.RemovePlayerBody (_body);
		base.Destroy ();
	}

	public void Update () {
		// Charge rises 0.002 per frame up to 1, a full refill in 500 frames, and keeps rising
		// while dead.
		MountainCharge = Mathf.Min (1, MountainCharge + 0.002f);
		if (!dead) {
			// Animation frames
			if (!_body.IsMoving ()) {
				CurrentFrame = 0;
				SetFrame (baseFrame + CurrentFrame);
			} else {
				frameTimer++;
				// Every 5 moving frames the offset advances from 0 to 6 and then wraps: reaching 7
				// gives 7 % 7 == 0, which drops it back to 0.
				if (frameTimer == maxFrameTimer) {
					frameTimer = 0;
					CurrentFrame++;
					if (CurrentFrame % 7 == 0) {
						CurrentFrame -= 7;
					}
					SetFrame (baseFrame + CurrentFrame);
				}
			}
			// Player input
			if (Input.GetKeyDown (Key.LEFT)) {
				_body.TurnCounterClockwise ();
			}
			if (Input.GetKeyDown (Key.RIGHT)) {
				_body.TurnClockwise ();
			}
			if (Input.GetKey (Key.UP)) {
				_body.TryMove (_body.Orientation, 0.1f);
			}
			// Abilities work only while standing still. A mountain needs full charge and empties
			// it, and a rocket is spent only if the body can move 0.2 in its facing direction.
			if (!_body.IsMoving ()) {
				if (Input.GetKeyDown (Key.SPACE)) {
					Console.WriteLine ("Shockwave!");
					_body.MapModel.AddTempFunction (new ShockWave (_body.MapPos.col, _body.MapPos.row, 9));
				}
				if (Input.GetKeyDown (Key.S) && MountainCharge >= 0.99999f) {
					Console.WriteLine ("Mountain!");
					_body.MapModel.AddTempFunction (new MountainRise (_body.MapPos.col, _body.MapPos.row, 2).SetAmplitude(2));
					MountainCharge = 0.0f;
				}
				if (Input.GetKeyDown (Key.A) && NumRockets > 0) {
					if (_body.CanMoveTo(_body.Orientation, 0.2f)) {
					Rocket newRocket = new Rocket (_body.MapPos.col, _body.MapPos.row, layerManager, _body.MapModel, _body.Orientation);
					parent.AddChild (newRocket);
					NumRockets--;
					}
				}
			}
		}

		// Execute movement
		_body.Update ();

		// The body's column, row and height then set both the screen position and the draw-order
		// diagonal.
		myPosition.SetXY(_body.Col, _body.Row);
		layerManager.UpdateScreenPosition (this, _body.Col, _body.Row, _body.Height);
	}

	public Vec2 GetPosition(){
		return myPosition;
	}

	public void Die() {
		SetFrame (14);
		dead = true;
	}

	private void Enter(object sender, MapPos pos) {
		if (mapModel.BaseHeightAt (pos) == 0)
			layerManager.PlayerDied (this, _body);
	}

	private void Turned(object sender, Direction orientation) {
		Console.WriteLine ("Turned");
		// Right and Down use frames from 0 and other directions from 7, while Right and Up are
		// mirrored.
		if (orientation == Direction.Right || orientation == Direction.Down) {
			baseFrame = 0;
			CurrentFrame = baseFrame;
		} else {
			baseFrame = 7;
			CurrentFrame = 0;
		}

		if (orientation == Direction.Right || orientation == Direction.Up) {
			Mirror (true, false);
		} else {
			Mirror (false, false);
		}
	}
}
