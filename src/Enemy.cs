/*
 * Moves an enemy sprite tile by tile across the wave map toward a player. The constructor creates
 * a MapMovingBody and registers it with the MapModel as an enemy, so the model can report it at
 * its tile and test it against the player; Destroy unregisters it. Each Update checks for a stun,
 * picks a move while the body stands still, steps the walk animation, advances the body and has
 * the Level place the sprite. Turned events from the body choose the animation row and the
 * mirroring.
 */
using System;
using GXPEngine; // For Color, Random, and other GXPEngine basics
using Waves.Model;

/// <summary>
/// Two animation cycles are necessary, one in each direction
/// </summary>
class Enemy : AnimSprite {
	private Level layerManager;
	private MapMovingBody _body;
	private Player target;
	private int stunCount;
	private MapModel mapModel;
	private int frameTimer = 0;
	private int maxFrameTimer = 5;
	private int frameDirection = 0;
	private int moveFrame = 0;
	private int pickBestProbability = 66;
	private int inertiaBonus = 10;
	private int movingPastPunishment = 10;
	private int randomBonusRange = 5;
	public Enemy(int col, int row, Level pLayerManager, MapModel mapModel) : base("assets/" + Settings.GetString("EnemySprite"),Settings.GetInt("EnemySpriteColumns"),Settings.GetInt("EnemySpriteRows"),-1) {
		SetOrigin(width / 2, height * 0.6f);
		scale = 0.7f;
		this.mapModel = mapModel;
		layerManager = pLayerManager;
		_body = new MapMovingBody(mapModel, new MapPos(col, row), this);
		// Subscribing after the body is built means its initial Up orientation raises no event
		// here; frameDirection starts at 0, the row Turned uses for Up.
		_body.Turned += Turned;
		mapModel.AddEnemyBody(_body);
		// At 0.04 tile per update, one step takes about 25 updates.
		_body.Speed = 0.04f;
	}
	
	public override void Destroy() {
		_body.MapModel.RemoveEnemyBody(_body);
		base.Destroy();
	}
	
	public void SetTarget(Player pTarget) {
		this.target = pTarget;
	}
	
	/// <summary>
	/// Do gradient search to the target with some random favoring on movements that led to the right direction.
	/// </summary>
	private void ChooseMove() {
		if (target == null) {
			Console.WriteLine("No target - no AI");
			return;
		}

		MapPos targetPos = target.Body.MapPos;
		MapPos pos = _body.MapPos;

		int dCol = targetPos.col - pos.col;
		int dRow = targetPos.row - pos.row;

		// Compute all moves, and their score
		Direction bestMove = Direction.None;
		// Starting at 0 means a direction with a score of 0 or less is never picked.
		int maxScore = 0;
		for(int d = (int)Direction.Right; d <= (int)Direction.Up; d++) {
			Direction direction = (Direction) d;
			// Example: target 3 columns right and 1 row down, facing Right: Right scores
			// 3+10+random, Down 1+random, Left -3-10+random.
			int score = dCol * direction.Dx() + dRow * direction.Dy() +
				(direction == _body.Orientation ? inertiaBonus : 0) +
					Utils.Random(0,randomBonusRange);
			// The penalty hits directions that bring the enemy no closer on either axis.
			if(dCol * direction.Dx() <= 0 && dRow * direction.Dy() <= 0) score -= movingPastPunishment;
			// A candidate must be reachable by height and on the same base height as the current
			// tile, so enemies stay on their base level.
			if(score > maxScore &&
			   _body.CanMoveTo(direction) &&
			   mapModel.BaseHeightAt(pos.col + direction.Dx(), pos.row + direction.Dy()) ==
			      mapModel.BaseHeightAt(pos.col, pos.row)) {
				// Choose the best one, or a random one, depending on probability.
				if(bestMove == Direction.None || Utils.Random(0,100) < pickBestProbability) {
					maxScore = score;
					bestMove = direction;
				}
			}
		}
		
		// Do !
		if(bestMove != Direction.None) {
			_body.TryMove(bestMove);
		}
	}
	
	private void Entered(object sender, MapPos pos) {
		ChooseMove();
	}
	
	public void Update() {
		float heightDelta = _body.MapModel.HeightDeltaAt(_body.MapPos);
		// A wave rise of more than 0.1 since the previous time step stuns the enemy for 100 idle
		// updates and shows frame 29.
		if(heightDelta > 0.1f || Input.GetKeyDown(Key.Q)) {
			Console.WriteLine("Stunned!");
			stunCount = 100;
			SetFrame(29);
		}
		
		// The stun counter only counts down while the body stands still, so a move already started
		// finishes first.
		if(!_body.IsMoving()) {
			if(stunCount > 0) {
				stunCount--;
			} else {
				ChooseMove();
			}
		}

		if(stunCount == 0) {
			if(!_body.IsMoving()) {
				SetFrame(frameDirection);
				moveFrame = 0;
				frameTimer = 0;
			} else {
				frameTimer++;
				if(frameTimer == maxFrameTimer) {
					frameTimer = 0;
					moveFrame++;
					// Frames run from offset 1 to 12, then loop over 6 to 12, one frame every 5
					// updates.
					if(moveFrame % 16 == 13) moveFrame = 6;
					SetFrame(frameDirection + moveFrame);
				}
			}
		}
		_body.Update();
		layerManager.UpdateScreenPosition(this, _body.Col, _body.Row, _body.Height);
	}
	
	private void Turned(object sender, Direction orientation) {
		Console.WriteLine("Turned");
		// Right and Down use the frames from 16 and Left and Up those from 0. Down and Left are
		// mirrored horizontally.
		if(orientation == Direction.Right || orientation == Direction.Down) {
			frameDirection = 16;
		} else {
			frameDirection = 0;
		}

		if(orientation == Direction.Down || orientation == Direction.Left) {
			Mirror(true, false);
		} else {
			Mirror(false, false);
		}
		SetFrame(frameDirection);
	}
}
