using UnityEngine;
using SmartLocalization;

/// <summary>
/// The level being played: its settings from the level file and the scores gained so far.
/// </summary>
public class Level : MonoBehaviour
{
	public enum SCORETYPE { STAR, FALL, BUBBLE, WORD, DOUBLEWORD }

	public int _levelNo;
	public int _moves;
	public SCORETYPE _targetScoreType;
	public int _score;
	public int _score2;
	public int _targetScore;
	public int _targetScore2;
	public int _minLetters;
	public int _minLetters2;
	public int _starScore;
	public int _starPoint;

	/// <summary>
	/// Reads the settings from the file the board is built from; false when there is no such file.
	/// </summary>
	public bool LoadLevel()
	{
		string fileContent = FileManager.GetFileContentFromResources("Levels/" + LanguageManager.Instance.CurrentlyLoadedCulture.languageCode + "/Level_" + _levelNo);
		if (string.IsNullOrEmpty(fileContent))
		{
			return false;
		}
		JSONObject j = new JSONObject(fileContent);
		_moves = (int)j["moves"].n;
		_targetScoreType = (SCORETYPE)System.Enum.Parse(typeof(SCORETYPE), j["target_score_type"].str);
		_targetScore = (int)j["target_score"].n;
		_targetScore2 = (int)j["target_score2"].n;
		_minLetters = (int)j["min_letters"].n;
		_minLetters2 = (int)j["min_letters2"].n;
		_starPoint = (int)j["star_point"].n;
		return true;
	}

	/// <summary>
	/// 1, 2 and 3 stars from a third, two thirds and all of the star point; 0 below a third.
	/// </summary>
	public int GetStarCountFromPoint()
	{
		if (_starScore >= _starPoint)
			return 3;
		if (_starScore * 3 >= _starPoint * 2)
			return 2;
		if (_starScore * 3 >= _starPoint)
			return 1;
		return 0;
	}

	/// <summary>
	/// Keeps the level's best star score.
	/// </summary>
	public void SaveScores()
	{
		string key = "Level_" + _levelNo + "_score";
		if (_starScore > PlayerPrefs.GetInt(key))
		{
			PlayerPrefs.SetInt(key, _starScore);
		}
	}
}
