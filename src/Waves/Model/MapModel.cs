/*
 * Holds the wave map: one MapUnit per tile built from a MapDefinition, permanent and temporary
 * height functions summed at each tile, static bodies keyed by tile, and a list of enemy bodies
 * and one player body. Callers advance Time, which also expires temporary functions. The model
 * subscribes to movement events: the player's entering a tile triggers static body visits, and any
 * tile entry checks for an enemy on the player's tile.
 */
using System;
using System.Collections.Generic;

namespace Waves.Model
{
	/// <summary>
	/// The heart of the waves model.
	/// Hold map units (containing heights and flexibility), functions that result in the total wave at x, y and the time t, and static as well as moving bodies.
	/// The 'PlayerDeath' event is emitted when the player enters a unit where an enemy is (has entered).
	/// </summary>
	public class MapModel
	{
		private MapUnit[,] units;
		private IList<Functions.Function2D> _functions;
		private IList<TempFunctionRecord> _tempFunctions;
		private Dictionary<MapPos,StaticBody> _staticBodies;
		private IList<MapMovingBody> _enemyBodies;
		private readonly IList<MapMovingBody> _emptyMapMoversList = new List<MapMovingBody>();
		private MapMovingBody _playerBody;
		private MapDefinition def;

		private float _time;
		
		public float Time {
			get { return _time; }
			set {
				_time = value;
				// The list is sorted by DeathTime, so expired functions are always at the front.
				while(_tempFunctions.Count > 0 && _tempFunctions[0].DeathTime < _time) {
					Console.WriteLine("Removing temp function");
					_tempFunctions.RemoveAt(0);
				}
			}
		}
		
		public int Width {
			get { return units.GetLength(0); }
		}
		
		public int Height {
			get { return units.GetLength(1); }
		}
		
		public MapModel(MapDefinition def) {
			this.def = def;
			units = new MapUnit[def.Width, def.Height];
			for(int col = 0; col < def.Width; col++) {
				for(int row = 0; row < def.Height; row++) {
					units[col,row] = new MapUnit(col, row, def.BaseHeightAt(col,row), def.FlexibilityAt(col,row), this);
				}
			}
			_staticBodies = new Dictionary<MapPos, StaticBody>();
			_enemyBodies = new List<MapMovingBody>();
			_functions = new List<Functions.Function2D>();
			_tempFunctions = new List<TempFunctionRecord>();
		}
		
		public MapUnit MapUnitAt(int x, int y) {
			return units[x,y];
		}
		
		public float HeightAt(MapPos pos) {
			return units[pos.col, pos.row].Height;
		}
		
		public float BaseHeightAt(MapPos pos) {
			return def.BaseHeightAt(pos.col, pos.row);
		}
		
		public float BaseHeightAt(int col, int row) {
			return def.BaseHeightAt(col, row);
		}
		
		public float HeightDeltaAt(MapPos pos) {
			return units[pos.col, pos.row].WaveDelta;
		}
		
		public float WaveAt(MapPos pos) {
			return units[pos.col, pos.row].Wave;
		}

		/// <summary>
		/// The sum of every permanent and every live temporary function at the current Time.
		/// </summary>
		public float RawWaveAt(int col, int row) {
			float result = 0;
			foreach(Functions.Function2D function in _functions) {
				result += function.Value(col, row, Time);
			}
			foreach(TempFunctionRecord tempFunction in _tempFunctions) {
				result += tempFunction.Value(col, row, Time);
			}

			return result;
		}
		
		public void AddFunction(Functions.Function2D function) {
			_functions.Add(function);
		}
		
		public void AddTempFunction(Functions.TempFunction2D function) {
			// The birth time is the current Time.
			TempFunctionRecord tfr = new TempFunctionRecord(function, Time);
			int i = 0;
			// Insertion before the first record dying at or after this one keeps the list sorted.
			// Example: deaths [2,5], new death 5: inserted at index 1.
			while(i < _tempFunctions.Count && tfr.DeathTime > _tempFunctions[i].DeathTime) {
				i++;
			}
			Console.WriteLine("Inserting temp function at index {0}", i);
			_tempFunctions.Insert(i, tfr);
		}
		
		public void AddStaticBody(StaticBody body) {
			if(_staticBodies.ContainsKey(body.MapPos)) {
				// Only one static body may occupy a tile.
				throw new Exception(string.Format("Static body class at {0}", body.MapPos));
			}
			_staticBodies.Add(body.MapPos, body);
		}
		
		public void RemoveStaticBody(StaticBody body) {
			// The dictionary indexer throws KeyNotFoundException if no body is at that tile.
			if(_staticBodies[body.MapPos] != body) {
				throw new Exception("Static body not found");
			}
			_staticBodies.Remove(body.MapPos);
		}
		
		public StaticBody StaticBodyAt(MapPos pos) {
			StaticBody result = null;
			_staticBodies.TryGetValue(pos, out result);
			return result;
		}
		
		public void AddEnemyBody(MapMovingBody movingBody) {
			_enemyBodies.Add(movingBody);
			movingBody.EnteredUnit += MovingBodyEntered;
		}
		
		public void RemoveEnemyBody(MapMovingBody movingBody) {
			_enemyBodies.Remove(movingBody);
			movingBody.EnteredUnit -= MovingBodyEntered;
		}
		
		public IList<MapMovingBody> EnemyBodiesAt(MapPos pos) {
			IList<MapMovingBody> result = null;
			foreach(MapMovingBody body in _enemyBodies) {
				if(body.MapPos == pos) {
					if(result == null) {
						result = new List<MapMovingBody>();
					}
					result.Add(body);
				}
			}
			// The shared empty list avoids allocating when nothing is found, so callers must not
			// add to the result.
			return result ?? _emptyMapMoversList;
		}
		
		public void AddPlayerBody(MapMovingBody playerBody) {
			if(_playerBody != null) {
				// Only one player body at a time is supported.
				throw new Exception("Player already added");
			}
			
			this._playerBody = playerBody;
			// EnteringUnit fires at half a step, so pickups react before the step completes.
			playerBody.EnteringUnit += PlayerEntering;
			playerBody.EnteredUnit += MovingBodyEntered;
		}
		
		public void RemovePlayerBody(MapMovingBody playerBody) {
			if(_playerBody != playerBody) {
				throw new Exception("Failed to remove player");
			}
			
			_playerBody = null;
			playerBody.EnteringUnit -= PlayerEntering;
			playerBody.EnteredUnit -= MovingBodyEntered;
		}

		public event PlayerEvent PlayerDeath;
		
		public void PlayerEntering(object playerBody, MapPos pos) {
			if(StaticBodyAt(pos) != null) {
				// The registered player body is passed on, not the event sender.
				StaticBodyAt(pos).VisitedByPlayer(_playerBody);
			}
		}
		
		/// <summary>
		/// Handles game-level logic.  Player death for now.
		/// </summary>
		public void MovingBodyEntered(object movingBody, MapPos pos) {
			// && binds before ||: this goes on only when the player entered, or when another body
			// entered the player's tile.
			if(_playerBody == null || movingBody != _playerBody && _playerBody.MapPos != pos) {
				return;
			}
			
			// Any enemy on the tile raises PlayerDeath with the player's body.
			if(EnemyBodiesAt(pos).Count > 0) {
				if(PlayerDeath != null) {
					PlayerDeath(this, _playerBody);
				}
			}
		}
	}
}
