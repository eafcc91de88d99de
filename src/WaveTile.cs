using GXPEngine;
using Waves.Model;

// WaveTiles use the wave logic to make tiles that automatically move in a wavy pattern.
class WaveTile : AnimSprite {
	float z;
	float startY;
	MapModel mapModel;
	MapPos pos;
	float startZ;

	public WaveTile(MapModel pMapModel, int pCol, int pRow, float pStartZ, string tileSet, int tileCols, int tileRows) : base(tileSet, tileCols, tileRows,-1)
	{
		SetOrigin (width / 2, height / 2);
		mapModel = pMapModel;
		z = 0;
		pos = new MapPos (pCol, pRow);
		startZ = pStartZ;
		startY = pCol * 32 + pRow * 32- startZ * 64;
	}

	public void Update() {
		z = mapModel.WaveAt (pos);
		y = startY - z * 64;
	}
}
