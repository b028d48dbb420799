// The scenes by build index (0 main menu, 1 level map, 2 level, 3 story), built in code as the
// editor's scene files would hold them: the objects, tags, components, field values and prefabs
// the scripts look up, with blank sprites and silent clips. Buttons call what the scene wires them
// to. Objects are named so that commands can address them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Indexed by build index; Display uses it to name the current scene.
	/// </summary>
	public static readonly string[] Names = { "menu", "map", "level", "story" };
	/// <summary>
	/// The number of level markers Map builds, named Level_1 to Level_8.
	/// </summary>
	public const int LevelCount = 8;

	/// <summary>
	/// The dialogs of the scene shown; one is open while its animator is in a state other than
	/// its closing one.
	/// </summary>
	public static readonly List<GameObject> Dialogs = new List<GameObject>();
	/// <summary>
	/// The source objects of this scene's prefabs, kept so the next Build can destroy them.
	/// </summary>
	static readonly List<GameObject> _prefabs = new List<GameObject>();

	/// <summary>
	/// The shared objects are made first, in the same order for every scene, and then the scene's
	/// own part is added.
	/// </summary>
	public static void Build(int index)
	{
		// This is cleared so that Display and Host see only the current scene's dialogs.
		Dialogs.Clear();
		// DestroyImmediate removes the previous scene's prefab sources before new ones with the
		// same names are made, so Host.Find does not meet them.
		foreach (GameObject p in _prefabs)
			Object.DestroyImmediate(p);
		_prefabs.Clear();
		// Kept across scenes by their own Awake; made where missing (the start).
		if (Preferences.prefs == null)
		{
			Preferences prefs = Add<Preferences>("Preferences");
			prefs.tag = "Preferences";
			prefs.isMusicOn = prefs.isSoundOn = true;
		}
		if (Player.instance == null)
			Add<Player>("Player");
		// The camera sits 10 units back at the origin. With a half-height of 6 it spans 12 units,
		// which is 1200 pixels at 100 per unit.
		Camera camera = Add<Camera>("Main Camera", null, 0, 0, -10);
		camera.tag = "MainCamera";
		camera.orthographicSize = 6;
		AudioController audio = Add<AudioController>("AudioController");
		audio.tag = "AudioController";
		audio.gameObject.AddComponent<AudioSource>();
		// Fill runs after the AudioSource is added and gives every still-empty public clip or
		// sprite field a blank.
		Fill(audio);
		AudioSource music = Add<AudioSource>("BgMusic");
		// The clip is named per scene, such as "map_music", and lasts 60 seconds.
		music.clip = Silence(Names[index] + "_music", 60);
		music.loop = true;
		music.gameObject.AddComponent<BgMusicPlayerScript>();
		GameObject canvas = Obj("LoadingCanvas");
		Text loading = Add<Text>("LoadingText", canvas);
		// The canvas starts inactive; Host.Step ends a command's frames early once GameObject.Find
		// returns it.
		canvas.SetActive(false);
		SceneLoader loader = Add<SceneLoader>("SceneLoader");
		loader.tag = "SceneLoader";
		// Set also reaches non-public fields, which is why these two are written by name.
		Set(loader, "loadingText", loading);
		Set(loader, "loadingCanvas", canvas);
		Add<ReklamScript>("AdManager").tag = "AdManager";
		// Any index other than 0, 1 or 2 builds the story scene.
		if (index == 0)
			Menu();
		else if (index == 1)
			Map();
		else if (index == 2)
			Level();
		else
			Story();
	}

	static void Menu()
	{
		PlayButtonAction play = Add<PlayButtonAction>("PlayButton");
		// The Button is added next to the script so the click calls PlayButtonClick on the same
		// object.
		play.gameObject.AddComponent<Button>().onClick.AddListener(play.PlayButtonClick);
		ButtonActions actions = Add<ButtonActions>("ButtonActions");
		Btn("RateButton", null, actions.RateButtonClick);
		Btn("ShareButton", null, actions.ShareButtonClick);
		InHomeAds ad = Dialog<InHomeAds>("InHomeAd");
		Btn("InHomeAdCloseButton", ad.gameObject, ad.Close);
		Btn("InHomeAdDownloadButton", ad.gameObject, ad.Download);
		Add<GirisTouchController>("GirisTouchController");
		Settings();
		Facebook();
		Quit();
	}

	static void Map()
	{
		GameObject world = Obj("LevelWorld");
		world.tag = "LevelWorld";
		PlayerUILocator locator = Add<PlayerUILocator>("PlayerMarker");
		locator.tag = "PlayerUI";
		for (int i = 1; i <= LevelCount; i++)
		{
			// Each iteration copies i into its own variable, so each marker's lambda plays its own
			// level rather than the loop's final value.
			int n = i;
			// The markers stand under LevelWorld at x 0 and y i − 5, so level 1 is at −4 and level
			// 8 at 3.
			Btn("Level_" + i, world, () => locator.PlayLevel(n), 0, i - 5);
		}
		Settings();
		GoldMarket();
		Facebook();
		Quit();
	}

	static void Story()
	{
		StoryAnimationManager story = Add<StoryAnimationManager>("StoryAnimationManager");
		Btn("SkipButton", null, story.Skip);
	}

	static void Level()
	{
		GameObject language = Obj("Language");
		language.tag = "CharSource";
		language.AddComponent<Language>();
		CharSource chars = language.AddComponent<CharSource>();
		// Every public List<CharImage> field gets a list of blank sprites. For a hypothetical
		// field "_A_NUMS", that list holds "A_NUMS_0" to "A_NUMS_10", 11 entries; any other such
		// field gets the 30 letters plus "*".
		foreach (FieldInfo f in typeof(CharSource).GetFields())
		{
			if (f.FieldType != typeof(List<CharImage>))
				continue;
			List<CharImage> list = new List<CharImage>();
			foreach (string c in (f.Name.EndsWith("NUMS") ? "0 1 2 3 4 5 6 7 8 9 10" : "A B C Ç D E F G Ğ H I İ J K L M N O Ö P Q R S Ş T U Ü V W X Y Z *").Split(' '))
				list.Add(new CharImage(c, Blank(f.Name.Trim('_') + "_" + c)));
			f.SetValue(chars, list);
		}
		Canvas gameCanvas = Add<Canvas>("GameCanvas");

		// prefabs: the board's pieces
		LetterObject letter = Add<LetterObject>("Letter");
		letter.gameObject.AddComponent<BoxCollider2D>();
		letter.gameObject.AddComponent<AudioSource>();
		SoundPlayer pop = ScriptableObject.CreateInstance<SoundPlayer>();
		pop.time = 1;
		pop.clip = Silence("LetterPop", 0.3f);
		// The sound behaviour is attached to the "LetterSelect" state with its silent 0.3 s clip.
		letter.gameObject.AddComponent<Animator>().AddBehaviour(pop, "LetterSelect");
		letter._bgImage = Add<Image>("LetterBg", letter.gameObject);
		letter._charImage = Add<Image>("LetterChar", letter.gameObject);
		letter._letterPointImage = Add<Image>("LetterPoint", letter.gameObject);
		// Each public GameObject field of LetterObject gets an inactive child named after the
		// field without its leading underscores.
		foreach (FieldInfo f in typeof(LetterObject).GetFields())
		{
			if (f.FieldType == typeof(GameObject))
			{
				GameObject arrow = Obj(f.Name.TrimStart('_'), letter.gameObject);
				arrow.SetActive(false);
				f.SetValue(letter, arrow);
			}
		}
		// Fill runs before Prefab so the prefab already holds its blank sprites and clips.
		Prefab(Fill(letter).gameObject);
		BubbleObject bubble = Add<BubbleObject>("Bubble");
		bubble.gameObject.AddComponent<SpriteRenderer>().sprite = Blank("Bubble");
		Prefab(bubble.gameObject);
		SpecialObject special = Add<SpecialObject>("Special");
		special._objectType = BaseBoardObject.OBJECT_TYPE.SPECIAL;
		special.gameObject.AddComponent<Animator>();
		special.gameObject.AddComponent<SpriteRenderer>().sprite = Blank("Special");
		Prefab(special.gameObject);
		TileObject tile = Add<TileObject>("Tile");
		tile.gameObject.AddComponent<RectTransform>();
		tile.gameObject.AddComponent<SpriteRenderer>().sprite = Blank("Tile");
		// The tile and spawn point receive the prefab returned by nothing here but the component
		// objects themselves, so they reference the registered sources.
		tile._letterPrefab = letter;
		tile._bubblePrefab = bubble;
		tile._SpecialPrefab = special;
		Prefab(tile.gameObject);
		SpawnPointObject spawn = Add<SpawnPointObject>("SpawnPoint");
		spawn.gameObject.AddComponent<RectTransform>();
		spawn.gameObject.AddComponent<SpriteRenderer>().sprite = Blank("SpawnPoint");
		spawn._letterPrefab = letter;
		spawn._specialPrefab = special;
		Prefab(spawn.gameObject);

		// the managers
		GameAndIndicatorManager game = Add<GameAndIndicatorManager>("GameManager");
		BoardManagerScript board = Add<BoardManagerScript>("BoardManager");
		board.GameManager = game;
		board._tilePrefab = tile;
		board._spawnPointPrefab = spawn;
		// The Level is registered as a prefab like the board pieces and is destroyed on the next
		// Build.
		board._levelPrefab = Add<Level>("Level");
		Prefab(board._levelPrefab.gameObject);
		board._gameCanvas = gameCanvas;
		WordManagerScript words = Add<WordManagerScript>("WordManager");
		words.tag = "WordManager";
		words.GameManager = game;
		words.BoardManager = board;
		TouchController touch = Add<TouchController>("TouchController");
		touch._wordManager = words;
		touch._gameManager = game;
		Add<SuggestManager>("SuggestManager").wordManager = words;

		// the indicators above the board
		game.BoardManager = board;
		game._movesText = Label("MovesText");
		game._star1Image = Add<Image>("ScoreStar1");
		game._star2Image = Add<Image>("ScoreStar2");
		game._star3Image = Add<Image>("ScoreStar3");
		game._scoreBarImage = Add<Image>("ScoreBar");
		// Starting at 0, Display prints the score bar as 0% until the game sets it.
		game._scoreBarImage.fillAmount = 0;
		game._wordText = Label("WordText");
		game._awardImage = Add<Image>("AwardImage");
		// The award and target-reached images start inactive, so Display reports them only once
		// the game activates them.
		game._awardImage.gameObject.SetActive(false);
		game._wordPointText = Label("WordPointText");
		GameObject bar = Obj("TargetBar");
		bar.tag = "TargetScore";
		game._targetScoreText = Label("TargetScoreText", bar);
		game._targetScoreText.gameObject.AddComponent<Animator>();
		game._targetReachedImage = Add<Image>("TargetReached", bar);
		game._targetReachedImage.gameObject.SetActive(false);
		game._targetBar2 = Obj("TargetBar2");
		game._targetScoreText2 = Label("TargetScoreText2", game._targetBar2);
		game._targetScoreText2.gameObject.AddComponent<Animator>();
		game._targetReachedImage2 = Add<Image>("TargetReached2", game._targetBar2);
		game._targetReachedImage2.gameObject.SetActive(false);
		Fill(game);
		Btn("MixButton", null, board.MixLetters);
		Btn("BlasterButton", null, board.BlasterButtonClick);

		// the level's end
		game.LevelCompletedText = Dialog<LevelCompletedTextScript>("LevelCompletedText");
		game.LevelCompletedText.gameObject.SetActive(false);
		LevelCompletedDialogScript completed = Dialog<LevelCompletedDialogScript>("LevelCompletedDialog");
		completed._text = Label("LevelCompletedTitle", completed.gameObject);
		completed._puanText = Label("LevelCompletedPoints", completed.gameObject);
		completed._star1 = Add<Image>("Star1", completed.gameObject);
		completed._star2 = Add<Image>("Star2", completed.gameObject);
		completed._star3 = Add<Image>("Star3", completed.gameObject);
		completed._hero = Add<Image>("Hero", completed.gameObject);
		Fill(completed);
		Btn("LevelCompletedCloseButton", completed.gameObject, completed.Close);
		game.LevelCompletedDialog = completed;
		GoldMarketScript market = GoldMarket();
		MovesOverDialogScript moves = Dialog<MovesOverDialogScript>("MovesOverDialog");
		moves._coinCount = Label("MovesOverCoins", moves.gameObject);
		moves._messageText = Label("MovesOverMessage", moves.gameObject);
		Btn("BuyMovesButton", moves.gameObject, moves.Buy);
		Btn("WatchAdButton", moves.gameObject, moves.WatchRewardedAd);
		// The lambda passes the moves dialog to market.Open when the gold button is clicked.
		Btn("MovesOverGoldButton", moves.gameObject, () => market.Open(moves));
		Btn("MovesOverCloseButton", moves.gameObject, moves.Close);
		game.MovesOverDialog = moves;

		// chat and word suggestion
		ChatDialog chat = Dialog<ChatDialog>("ChatDialog");
		chat.gamemanager = game;
		chat._messageScrollList = Add<ScrollRect>("ChatScroll", chat.gameObject).gameObject;
		chat._txtMessage = Add<InputField>("ChatInput", chat.gameObject);
		Btn("ChatSendButton", chat.gameObject, chat.SendButtonClick);
		Btn("ChatCloseButton", chat.gameObject, chat.Close);
		Btn("ChatButton", null, chat.Open);
		chat._listItem = Add<ChatListItem>("ChatItem");
		chat._listItem._txtNick = Add<Text>("ChatNick", chat._listItem.gameObject);
		chat._listItem._txtMessage = Add<Text>("ChatMessage", chat._listItem.gameObject);
		chat._listItem._profileImageView = Add<Image>("ChatPicture", chat._listItem.gameObject);
		Prefab(chat._listItem.gameObject);
		WordSuggestDialogScript suggest = Dialog<WordSuggestDialogScript>("WordSuggestDialog");
		suggest._wordManager = words;
		suggest._text = Add<InputField>("SuggestWord", suggest.gameObject);
		suggest._desc = Add<InputField>("SuggestDesc", suggest.gameObject);
		Btn("SuggestSendButton", suggest.gameObject, suggest.Send);
		Btn("SuggestCloseButton", suggest.gameObject, suggest.Close);
		Btn("WordSuggestButton", null, suggest.Open);

		// the tutorial: the guide stands under the board (cell row -1)
		TutorialManager tutorial = Add<TutorialManager>("TutorialManager");
		// A y of −5.5 is the row under the board (−4.5 + (−1)), where Host's "tap x -1" lands. The
		// 7-unit-wide collider spans all seven columns.
		tutorial._karagoz = Add<TutorialKaragoz>("Karagoz", tutorial.gameObject, 0, -5.5f, -8);
		tutorial._karagoz.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(7, 1);
		tutorial._bubble = Obj("KaragozBubble", tutorial._karagoz.gameObject);
		Label("KaragozText", tutorial._bubble);
		tutorial._finger = Add<TutorialFinger>("TutorialFinger", tutorial.gameObject, 0, -5.5f, -7);
		// The bubble, the guide and the finger all start inactive.
		tutorial._bubble.SetActive(false);
		tutorial._karagoz.gameObject.SetActive(false);
		tutorial._finger.gameObject.SetActive(false);

		// the special object's starburst, with its sound on entering its state
		EffectCreator effects = Add<EffectCreator>("EffectCreator");
		effects.tag = "EffectCreator";
		starbust_3 starbust = Add<starbust_3>("Starbust");
		starbust.gameObject.AddComponent<AudioSource>();
		SoundPlayer burst = ScriptableObject.CreateInstance<SoundPlayer>();
		burst.clip = Silence("StarBurst", 1);
		starbust.gameObject.AddComponent<Animator>().AddBehaviour(burst, "Starbust");
		starbust.gameObject.AddComponent<DefaultState>()._state = "Starbust";
		// The field takes the object that Prefab returns, not the source object.
		effects._starbust_3 = Prefab(starbust.gameObject);
		effects._second_01 = Prefab(Obj("Second01"));

		Settings();
		Quit();
	}

	static void Settings()
	{
		SettingsDialogScript settings = Dialog<SettingsDialogScript>("SettingsDialog");
		GameObject d = settings.gameObject;
		// Btn returns the Button, and its GameObject becomes the settings field that also receives
		// an Image.
		settings.musicButton = Btn("MusicButton", d, settings.OnOffMusic).gameObject;
		settings.musicButton.AddComponent<Image>();
		settings.soundButton = Btn("SoundButton", d, settings.OnOffSound).gameObject;
		settings.soundButton.AddComponent<Image>();
		settings.backButton = Btn("BackButton", d, settings.BackButtonClick).gameObject;
		Label("BackButtonText", settings.backButton);
		settings.langButton = Obj("LangButton", d);
		Label("LangText", settings.langButton);
		Btn("NextLangButton", settings.langButton, settings.nextLangButtonClick);
		Btn("PrevLangButton", settings.langButton, settings.prevLangButtonClick);
		Btn("SettingsCloseButton", d, settings.Close);
		Fill(settings);
		// The opening button has no parent, so it stays on screen while the dialog is closed.
		Btn("SettingsButton", null, settings.Open);
	}

	static void Quit()
	{
		BackButtonHandlerScript quit = Dialog<BackButtonHandlerScript>("QuitDialog");
		Btn("QuitButton", quit.gameObject, quit.QuitButton_Clicked);
		Btn("CancelButton", quit.gameObject, quit.CancelButton_Clicked);
	}

	static GoldMarketScript GoldMarket()
	{
		GoldMarketScript market = Dialog<GoldMarketScript>("GoldMarket");
		market._coinCount = Label("GoldMarketCoins", market.gameObject);
		Btn("Buy10Button", market.gameObject, market.BuyCoins10);
		Btn("Buy50Button", market.gameObject, market.BuyCoins50);
		Btn("Buy100Button", market.gameObject, market.BuyCoins100);
		Btn("Buy500Button", market.gameObject, market.BuyCoins500);
		Btn("GoldMarketCloseButton", market.gameObject, market.Close);
		// The market is returned so the level's moves-over dialog can open it.
		Btn("GoldMarketButton", null, market.Open);
		return market;
	}

	/// <summary>
	/// Login button, connect and requests dialogs, the requests badge and the asking for lives
	/// (menu and map).
	/// </summary>
	static void Facebook()
	{
		FBConnectManagerScript fb = Add<FBConnectManagerScript>("FBManager");
		fb.tag = "FBManager";
		fb._FBButton = Add<Button>("FBButton");
		Label("FBButtonText", fb._FBButton.gameObject);
		fb._fBConnectDialog = Dialog<FBConnectDialog>("FBConnectDialog");
		Btn("FBConnectCloseButton", fb._fBConnectDialog.gameObject, fb._fBConnectDialog.Close);
		FBRequestsDialog requests = fb._fBRequestsDialog = Dialog<FBRequestsDialog>("FBRequestsDialog");
		fb._requestsScrollList = Obj("RequestsList", requests.gameObject);
		Toggle all = Add<Toggle>("SelectAllToggle", requests.gameObject);
		// The listener ignores the new bool value and passes the toggle itself.
		all.onValueChanged.AddListener(on => fb.SelectAllRequests(all));
		Btn("SendRequestsButton", requests.gameObject, fb.SendRequestsResponse);
		Btn("FBRequestsCloseButton", requests.gameObject, requests.Close);
		GameObject button = Btn("RequestsButton", null, () => fb.FetchRequests(true)).gameObject;
		// The badge is a child of RequestsButton and starts inactive.
		fb._life_receive_button_notification = Obj("RequestsBadge", button);
		Label("RequestsBadgeText", fb._life_receive_button_notification);
		fb._life_receive_button_notification.SetActive(false);
		Btn("AskLifeButton", null, fb.SendLifeRequest);
		FBRequestListItem item = fb._requestsListItem = Add<FBRequestListItem>("RequestItem");
		item._tglBtn = Add<Toggle>("RequestToggle", item.gameObject);
		item._imageView = Add<Image>("RequestPicture", item.gameObject);
		item._txtName = Label("RequestName", item.gameObject);
		item._txtMessage = Label("RequestMessage", item.gameObject);
		Prefab(item.gameObject);
		fb._friendScorePrefab = Add<FriendScoreItem>("FriendMarker");
		fb._friendScorePrefab._img = Add<Image>("FriendPicture", fb._friendScorePrefab.gameObject);
		Prefab(fb._friendScorePrefab.gameObject);
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		// With worldPositionStays false, the position set next is local to the parent; for
		// example, x 0, y −4 under LevelWorld.
		if (parent != null)
			g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	static T Dialog<T>(string name) where T : Component
	{
		GameObject g = Obj(name);
		// The Animator is added before registration, because IsOpen reads it for every registered
		// dialog.
		g.AddComponent<Animator>();
		Dialogs.Add(g);
		return g.AddComponent<T>();
	}

	static Button Btn(string name, GameObject parent, UnityAction click, float x = 0, float y = 0)
	{
		Button b = Add<Button>(name, parent, x, y);
		b.onClick.AddListener(click);
		return b;
	}

	static TextMesh Label(string name, GameObject parent = null)
	{
		// Labels are TextMesh objects, which Display prints under "texts".
		return Add<TextMesh>(name, parent);
	}

	static GameObject Prefab(GameObject g)
	{
		_prefabs.Add(g);
		// The source is recorded for destruction, and the result of MakePrefab is what callers
		// store.
		return g.MakePrefab();
	}

	static void Set(object o, string field, object value)
	{
		// If no field has that name, GetField returns null and the SetValue call throws.
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
	}

	/// <summary>
	/// A blank 1x1 unit sprite (100 pixels at 100 a unit) named for what it shows.
	/// </summary>
	static Sprite Blank(string name)
	{
		// A full 100x100 rect with a centred pivot, at Sprite.Create's default of 100 pixels per
		// unit, gives a sprite one unit wide.
		Sprite s = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	static AudioClip Silence(string name, float seconds)
	{
		// Mono at 44100 Hz, not streamed; for example, 0.3 seconds gives 13230 samples.
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}

	/// <summary>
	/// Gives every empty public sprite and clip field a blank one named after the field.
	/// </summary>
	static T Fill<T>(T c) where T : Component
	{
		// Only public instance fields that are still null are filled, so values set before the
		// call are kept. A field "_winSound" would get a clip named "winSound".
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.GetValue(c) != null)
				continue;
			if (f.FieldType == typeof(Sprite))
				f.SetValue(c, Blank(f.Name.TrimStart('_')));
			else if (f.FieldType == typeof(AudioClip))
				f.SetValue(c, Silence(f.Name.TrimStart('_'), 0.5f));
		}
		return c;
	}
}

/// <summary>
/// Unity's Animator enters its default state by itself; the stand-in's waits for Play, so this
/// plays it when the object starts.
/// </summary>
public class DefaultState : MonoBehaviour
{
	public string _state;

	void Start()
	{
		// This needs an Animator on the same object; Scenes adds one before this component.
		GetComponent<Animator>().Play(_state);
	}
}
