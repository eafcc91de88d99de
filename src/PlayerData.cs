// Player data stores persistent information about one player
public class PlayerData
{
	int _score;
	public int Score { 
		get{return _score;}
	}
	int _levelScore;
	public int LevelScore {
		get { return _levelScore; }
	}

	public int Lives = 0;

	public PlayerData(int pScore, int pLives){
		_score = pScore;
		Lives = pLives;
		_levelScore = 0;
	}

	public void AddScore(int newPoints){ 
		_levelScore += newPoints;
		_score += newPoints; }

	/// <summary>
	/// With alsoResetScore, this level's points are also taken back from the total, so a total of
	/// 50 with a level score of 20 becomes 30.
	/// </summary>
	public void ResetLevelScore(bool alsoResetScore = false) { 
		if (alsoResetScore)
			_score -= _levelScore;
		_levelScore = 0;
	}

	public void ResetScore() { _levelScore = 0; _score = 0; }

}
