/*
 * Builds the 7 by 9 word board for the level the player chose and holds the board-wide actions
 * used on it. Awake sends the game back to scene 1 unless a player exists whose level number is at
 * least 1 and whose level loads. Start then reads the tile layout, puts one spawn point above each
 * column and creates the tiles, which make their own letters, bubbles and special objects. The
 * static matrices, indexed [x,y], are board state shared with other scripts, and the shuffle,
 * blaster and extra-point methods below read them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using SmartLocalization;
using Fabric.Answers;
using System.Collections.Generic;

public class BoardManagerScript : MonoBehaviour {
	public GameAndIndicatorManager GameManager;
	public TileObject _tilePrefab;
	public SpawnPointObject _spawnPointPrefab;
	public Level _levelPrefab;

	/// <summary>
	/// Static, so GameAndIndicatorManager and BubbleObject reach these grids by class name.
	/// _letterMatrix holds any board object, so every reader checks _objectType before casting to
	/// LetterObject.
	/// </summary>
	public static TileObject[,] _tileMatrix = new TileObject[7, 9];//[x,y]
	public static BaseBoardObject[,] _letterMatrix = new BaseBoardObject[7, 9];//[x,y]
	public static BubbleObject[,] _bubbleMatrix = new BubbleObject[7, 9];//[x,y]
	public static List<SpawnPointObject> _spawnPointList = new List<SpawnPointObject>();//[x,y]
	public LevelMatrixElement[,] _levelMatrix;
	public Canvas _gameCanvas;

	void Awake(){
		//직접 호출해도 오류를 발생시키지 않기 위해서 player객체를 로드한다.

		if (Player.instance == null) {
			SceneManager.LoadScene (1);
			return;
		}
		if (Player.instance._playingLevelNo < 1) {
			SceneManager.LoadScene (1);
			return;
		}
			
		//프리팹에서 레벨 객체를 생성하고 레벨정보를 로드한다.
		Level level = Instantiate (_levelPrefab, new Vector3 (1000, 1000, 0), Quaternion.identity);
		level._levelNo = Player.instance._playingLevelNo;
		// The level number must be set before LoadLevel runs. A false result leaves for scene 1
		// before the level is stored on the player.
		bool loadLevelResult = level.LoadLevel ();
		if (!loadLevelResult) {
			SceneManager.LoadScene (1);
			return;
		}
		Player.instance._playingLevel = level;

		//레벨정보를 로드하지 못했다 메뉴로 가시오
		if(Player.instance._playingLevel == null){
			SceneManager.LoadScene (1);
			return;
		}
	}

	/// <summary>
	/// If Awake left early, Start may still run before the scene changes, so the level is checked
	/// again. The level matrix is built before the tiles that read it, and any exception is only
	/// logged, which leaves the board partly built.
	/// </summary>
	void Start () {
		//레벨 정보를 로드하지 못했다 메뉴로 가시오
		if(Player.instance._playingLevel == null){
			SceneManager.LoadScene (1);
			return;
		}
			
		Logger.Log ("play-sound");
		AudioController.PlayLevelStartS ();

		Analytics.CustomEvent("LevelStart", new Dictionary<string, object>
			{
				{ "Level" + Player.instance._playingLevel._levelNo.ToString(), System.DateTime.Now}
			});
		Answers.LogLevelStart ("Level" + Player.instance._playingLevel._levelNo.ToString (), null);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		try{
			_levelMatrix = GetLevelMatrix (Player.instance._playingLevel._levelNo);
			Logger.Log ("getlevel matrix");
			InitializeSpawnPoints ();
			Logger.Log ("InitializeSpawnPoints");
			InitializeBoardTiles ();
			Logger.Log ("initializeboardtiles");
		}catch(System.Exception exception){
			Logger.Log ("ERROR:" + exception.Message + " - stack:" + exception.StackTrace);
		}
	}

	/// <summary>
	/// Places tiles one column (width / 7) apart across the camera's visible width. With a width of
	/// 7, x runs from -3 to 3, and y runs from -4.5 to 3.5 for j 0 to 8, because the extra 1.5
	/// columns lower the board. Every cell gets a tile, inactive ones included. A special object
	/// takes its tile alone; otherwise the tile gets a locked letter or a plain letter (when it has
	/// a letter or an extra point), plus a bubble if one is set.
	/// </summary>
	void InitializeBoardTiles(){
		float height = Camera.main.orthographicSize * 2;
		float width = height * Screen.width / Screen.height;
		for (int j = 0; j < 9; j++) {
			for (int i = 0; i < 7; i++) {
				float x = width / 7 * i + width / 7 / 2 - width / 2;
				float y = width / 7 * j + width / 7 / 2 - width / 2 - 3 * width / 7 / 2;
				TileObject newTile = Instantiate (_tilePrefab, new Vector3 (x, y, -1), Quaternion.identity);
				newTile.SetCoordinates (i, j);
				newTile.SetActiveStatus (_levelMatrix [i, j]._active);
				newTile.transform.parent = _gameCanvas.transform;
				_tileMatrix [i, j] = newTile;
				if (_levelMatrix [i, j]._active) {
					if (_levelMatrix [i, j]._special_obj) {
						newTile.CreateASpecialObjectForOwn ();
						continue;
					}
					if (_levelMatrix [i, j]._locked) {
						newTile.CreateALockedLetterForOwn (_levelMatrix [i, j]._letter);
					} else if (!string.IsNullOrEmpty (_levelMatrix [i, j]._letter) || _levelMatrix [i, j]._ex_point) {
						newTile.CreateALetterForOwn (_levelMatrix [i, j]._letter, _levelMatrix [i, j]._ex_point);
					}
					if (_levelMatrix [i, j]._bubble) {
						newTile.CreateABubbleForOwn ();
					}
				}
			}
		}
	}

	void InitializeSpawnPoints(){
		float height = Camera.main.orthographicSize * 2;
		float width = height * Screen.width / Screen.height;
		// This is row 9 without the tiles' 1.5-column shift. With a width of 7 it is 6, which is
		// 2.5 above the top tile row at 3.5.
		float y = width / 7 * 9 + width / 7 / 2 - width / 2; // board tile 9n칸 +tile 1/2(중심) - width/2(left點) 
		_spawnPointList.Clear ();
		for (int i = 0; i < 7; i++) {
			float x = width / 7 * i + width / 7 / 2 - width / 2;
			SpawnPointObject newSpawnPoints = Instantiate (_spawnPointPrefab, new Vector3(x, y, -1), Quaternion.identity);
			newSpawnPoints._x = i;
			_spawnPointList.Add (newSpawnPoints);
			newSpawnPoints.transform.parent = _gameCanvas.transform;
		}
	}


	//load from resources
	LevelMatrixElement[,] GetLevelMatrix(int levelNo){
		// Reads Levels/<culture code>/Level_<n>; for example, level 3 in culture en gives
		// Levels/en/Level_3. It reads "tiles" as tiles[x][y], and each entry needs five bool
		// fields that bool.Parse accepts. A missing field, or more than 7 by 9 entries, throws. An
		// empty file gives null.
		LevelMatrixElement[,] matrix = new LevelMatrixElement[7, 9];
		string fileContent = FileManager.GetFileContentFromResources ("Levels/"+LanguageManager.Instance.CurrentlyLoadedCulture.languageCode + "/Level_" + levelNo);
		if (string.IsNullOrEmpty (fileContent)) {
			return null;
		}
		JSONObject j = new JSONObject (fileContent);
		for (int i = 0; i < j["tiles"].Count; i++) {
			for (int k = 0; k < j["tiles"][i].Count; k++) {
				JSONObject d= j["tiles"][i][k];
				bool active = bool.Parse (d["active"].ToString());
				bool ex_point = bool.Parse (d["ex_point"].ToString());
				bool locked = bool.Parse (d["locked"].ToString());
				bool bubble = bool.Parse (d["bubble"].ToString());
				bool special_obj = bool.Parse (d["special_obj"].ToString());
				string letter = d["letter"].str;
				matrix [i, k] = new LevelMatrixElement (active, ex_point, locked, bubble, special_obj, letter);
			}
		}
		return matrix;
	}
		
	#region Features
	/// <summary>
	/// Tries 50 random swaps. ExchangeLetters ignores any pair that is not two unlocked letters, so
	/// fewer swaps may take effect, yet one mix use is still spent and saved.
	/// </summary>
	public void MixLetters(){
		//Game Durumunu Kontrol Et
		if (GameManager._isLevelCompleted || GameManager._isWaitingForMoves) {
			return;
		}

		//Haklarını Kontrol Et
		if (Player.instance._featureMixCount <= 0) {
			return;
		}

		//Harfleri Karıştır
		for (int i = 0; i < 50; i++) {
			ExchangeLetters (Random.Range (0, 7), Random.Range (0, 9), Random.Range (0, 7), Random.Range (0, 9));
		}
		//Hakkı Azalt
		Player.instance._featureMixCount--;
		Logger.Log ("MixLetters");
		Player.instance.Save ();

	}

	public void ExchangeLetters(int x1,int y1,int x2,int y2){
		//двигать письма
		if (_letterMatrix [x1, y1] == null || _letterMatrix [x2, y2] == null) {
			return;
		}
		if (_letterMatrix [x1, y1]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER || _letterMatrix [x2, y2]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER) {
			return;
		}
		LetterObject L1 = (LetterObject)_letterMatrix [x1, y1];
		LetterObject L2 = (LetterObject)_letterMatrix [x2, y2];
		if (L1._isLocked || L2._isLocked) {
			return;
		}
		L1.SetCoordinates (x2, y2);
		L2.SetCoordinates (x1, y1);
	}

	public void BlasterButtonClick(){
		if (GameManager._isLevelCompleted || GameManager._isWaitingForMoves || !DialogManagerScript.IsDialogOpenable() || Player.instance._featureLineBlasterCount == 0) {
			return;
		}
		SetRandomBlaster (1, 1);
		Player.instance._featureLineBlasterCount--;
		Player.instance.Save ();
	}

	#endregion

	#region Blaster
	/// <summary>
	/// Returns false and changes nothing for an empty cell, a non-letter, or a letter that is
	/// already a blaster. A crashDelay of 0 sets the blaster without scheduling its crush.
	/// </summary>
	public bool CreateBlaster(int x,int y,bool horizontal,bool vertical,bool corner, float crashDelay){
		Debug.Log ("Blaster Created: x:" + x + " - y:" + y);
		if (_letterMatrix [x, y] == null || _letterMatrix [x, y]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER || ((LetterObject)_letterMatrix [x, y]).IsBlaster()) {
			return false;
		}
		LetterObject letter = (LetterObject)_letterMatrix [x, y];
		letter._lineBlasterHorizontal = horizontal;
		letter._lineBlasterVertical = vertical; 
		letter._lineBlasterCorner = corner;
		letter.SetBlaster ();
		if (crashDelay > 0) {
			letter.CrushAfterDelay (crashDelay);
		}
		return true;
	}

	//returns the total delay
	public float SetRandomBlaster(int count,float delay){
		// Blaster i crushes after delay * (i + 1). Count 3 with delay 1 fires at 1, 2 and 3
		// seconds, and the returned 3 is when the last one is due. A false h forces v to true, so
		// every blaster has a line direction; corners are never set here.
		for (int i = 0; i < count; i++) {
			int x = Random.Range (0, 7);
			int y = Random.Range (0, 9);
			bool h = System.Convert.ToBoolean (Random.Range (0, 2));
			bool v = false;
			if (!h) {
				v = true;
			} else {
				v = System.Convert.ToBoolean (Random.Range (0, 2));
			}
			bool c = false;
			bool result = CreateBlaster (x, y, h, v, c, delay * (i+1));
			// A failed placement is retried on the following cells, each once; with no eligible
			// letter left, this blaster is not placed.
			for (int k = 1; !result && k < 63; k++) {
				// Cells are numbered y * 7 + x from 0 to 62. From (6,8), which is cell 62, step 1
				// wraps to cell 0, which is (0,0).
				int cell = (y * 7 + x + k) % 63;
				result = CreateBlaster (cell % 7, cell / 7, h, v, c, delay * (i+1));
			}
		}
		return count * delay;
	}

	public void SetRandomBlaster(bool h,bool v,bool c){
		LetterObject letter = null;
		// From a random cell on, takes the first that holds a letter, each cell once; a board
		// with no letter gets no blaster.
		int x = Random.Range (0, 7);
		int y = Random.Range (0, 9);
		for (int k = 0; letter == null && k < 63; k++) {
			int cell = (y * 7 + x + k) % 63;
			letter = _letterMatrix [cell % 7, cell / 7] as LetterObject;
		}
		if (letter != null)
			CreateBlaster (letter._x, letter._y, h, v, c, 0);
	}

	#endregion

	#region ExPoint
	/// <summary>
	/// Loops until a random draw hits an object of type LETTER, so it returns only once one is
	/// found. A letter that already has an extra point can be picked again.
	/// </summary>
	public void SetRandomExPoint(){
		LetterObject letter = null;
		while (letter == null) {
			int x = Random.Range (0, 7);
			int y = Random.Range (0, 9);
			if (_letterMatrix [x, y] == null || _letterMatrix [x, y]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER) {
				continue;
			}else{
				letter = (LetterObject)_letterMatrix [x, y];
			}
		}
		letter.SetExPoint (true);
	}
	#endregion

	/// <summary>
	/// True if row y holds any non-letter object or any blaster letter. Because the type test
	/// returns first, the cast never meets a non-letter.
	/// </summary>
	public bool HaveBlasterOnSameY(int y){
		for (int i = 0; i < 7; i++) {
			if (_letterMatrix [i, y] != null && _letterMatrix [i, y]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER) {
				return true;
			}
			if (_letterMatrix [i, y] != null && ((LetterObject)_letterMatrix [i, y]).IsBlaster()) {
				return true;
			}
		}
		return false;
	}

	public LetterObject GetBlasterObject(){
		for (int i = 0; i < 7; i++) {
			for(int j = 0; j < 9; j++) {
				// Non-letter objects are skipped, so a blaster further on is still found.
				if (_letterMatrix [i, j] != null && _letterMatrix [i, j]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER) {
					continue;
				}
				if (_letterMatrix [i, j] != null && ((LetterObject)_letterMatrix [i, j]).IsBlaster()) {
					return (LetterObject)_letterMatrix [i, j];
				}
			}
		}
		return null;
	}
}
