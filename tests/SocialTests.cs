/*
 * These tests drive an ExampleSession with scripted commands such as press, wait, show, type,
 * toggle and tap. They check the text it prints and the JSON files it writes in its data folder.
 * Helpers build facebook.json from score and request fragments and read its requests back after
 * commands. Every test starts through Start, which first closes the home ad, and reuses the shared
 * command sequences for reaching the map, opening level 1 or logging in.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Facebook login, progress on the map, lives, requests, chat and word suggestions, as
/// typed into the example.
/// </summary>
public class SocialTests
{
	/// <summary>
	/// facebook.json: the player 1000, friends 2001..2003 and `more` users 3000.., with these
	/// scores and requests.
	/// </summary>
	static string Store(string scores, string requests, int more = 0)
	{
		// The four fixed users are always written first, with 1000 as the player and 2001..2003 as
		// friends.
		string users = "\"1000\":\"Oyuncu\",\"2001\":\"Ayşe\",\"2002\":\"Mehmet\",\"2003\":\"Zeynep\"";
		// With more = 2 the loop appends "3000":"U0" and "3001":"U1", so request senders from 3000
		// upward exist as users.
		for (int i = 0; i < more; i++)
			users += ",\"" + (3000 + i) + "\":\"U" + i + "\"";
		// Scores and requests are inserted raw inside braces and brackets, so callers pass
		// comma-separated JSON fragments; empty strings give an empty scores object and an empty
		// requests array.
		return "{\"me\":\"1000\",\"users\":{" + users + "},\"friends\":[\"2001\",\"2002\",\"2003\"],\"scores\":{" + scores + "},\"requests\":[" + requests + "]}";
	}

	static string Req(string id, string from, string data)
	{
		// Every request is addressed to 1000, and data gets the life_ prefix, so "request" becomes
		// life_request and "response" becomes life_response, as the filters below expect.
		return "{\"id\":\"" + id + "\",\"from\":\"" + from + "\",\"to\":\"1000\",\"data\":\"life_" + data + "\",\"message\":\"m\"}";
	}

	/// <summary>
	/// The requests in the store: to, data.
	/// </summary>
	static List<string[]> Requests(ExampleSession s)
	{
		List<string[]> list = new List<string[]>();
		// The file is read again on each call, so the list reflects what the session wrote after
		// the last commands; index 0 of each pair is the recipient and index 1 is the data.
		using (JsonDocument d = JsonDocument.Parse(File.ReadAllText(Path.Combine(s.DataDir, "facebook.json"))))
		{
			foreach (JsonElement r in d.RootElement.GetProperty("requests").EnumerateArray())
				list.Add(new string[] { r.GetProperty("to").GetString(), r.GetProperty("data").GetString() });
		}
		return list;
	}

	/// <summary>
	/// ToLevel1 repeats ToMap and then opens Level_1 with a one-second wait; LogIn closes the
	/// connect dialog that login opens.
	/// </summary>
	static readonly string[] ToMap = { "press PlayButton", "wait 0.5", "press SkipButton", "wait 0.5" };
	static readonly string[] ToLevel1 = { "press PlayButton", "wait 0.5", "press SkipButton", "wait 0.5", "press Level_1", "wait 1" };
	static readonly string[] LogIn = { "press FBButton", "wait 0.3", "press FBConnectCloseButton" };

	static ExampleSession Start(params string[] files)
	{
		ExampleSession s = new ExampleSession(files);
		// Closing the home ad first leaves no dialog in front of the home buttons the tests press.
		s.Run("press InHomeAdCloseButton");
		return s;
	}

	[Fact]
	public void FacebookButtonLogsInAndOut()
	{
		ExampleSession s = Start();
		// The trailing newline keeps this label from matching the logged-in label, which begins
		// with the same letters.
		Assert.Contains("FBButtonText: Bağlan\n", s.Run("show"));
		s.Run("press FBButton", "wait 0.3");
		string shown = s.Run("show");
		Assert.Contains("FBButtonText: Bağlantıyı Kes", shown);
		Assert.Contains("dialogs: FBConnectDialog", shown);
		Assert.Contains(", name Oyuncu", shown);
		// The connect dialog must be closed first; pressing the button again while logged in logs
		// out.
		Assert.Contains("[fb] logged out", s.Run("press FBConnectCloseButton", "press FBButton"));
		Assert.Contains("FBButtonText: Bağlan\n", s.Run("show"));
	}

	[Fact]
	public void MapAdoptsTheLevelOnTheServiceAndShowsFriendsBesideTheirLevels()
	{
		// The service has the player at 4 and friends at 3 and 6, while 2003 has no score.
		ExampleSession s = Start("facebook.json", Store("\"1000\":4,\"2001\":3,\"2002\":6", ""));
		s.Run(ToMap);
		s.Run("press FBButton", "wait 0.5");
		string shown = s.Run("show");
		Assert.Contains("player: level 4,", shown);
		Assert.Contains("Level_3 open, friend at 3 (with picture)", shown);
		// The newline right after "you" shows that no friend marker is attached to level 4.
		Assert.Contains("Level_4 open, you\n", shown);
		Assert.Contains("Level_5 locked\n", shown);
		Assert.Contains("Level_6 locked, friend at 6 (with picture)", shown);
		// back from the menu, the friends are shown again
		shown = s.Run("press FBConnectCloseButton", "press SettingsButton", "press BackButton", "wait 0.5", "press PlayButton", "wait 0.5", "show");
		Assert.Contains("Level_3 open, friend at 3 (with picture)", shown);
	}

	[Fact]
	public void LocalLevelAheadIsPostedAndScoresWithoutAMarkerAreSkipped()
	{
		ExampleSession s = Start("facebook.json", Store("\"1000\":4,\"2002\":6,\"2003\":12", ""));
		// The local level of 6 is ahead of the service's 4, so login posts 6 and writes it to the
		// store, while the friend score of 12 must not reach the map.
		s.Run("press Player SetCurrLevel 6");
		s.Run(ToMap);
		Assert.Contains("[fb] score of Oyuncu: 6", s.Run("press FBButton", "wait 0.5"));
		Assert.Contains("\"1000\": 6", File.ReadAllText(Path.Combine(s.DataDir, "facebook.json")));
		string shown = s.Run("show");
		Assert.Contains("player: level 6,", shown);
		Assert.Contains("Level_6 open, you, friend at 6 (with picture)", shown);
		Assert.DoesNotContain("friend at 12", shown);
	}

	[Fact]
	public void ASaveAfterTheMenuPostsTheLevelWhenTheServiceHasNone()
	{
		// The store has no score for 1000, so opening level 1 after login posts level 1.
		ExampleSession s = Start("facebook.json", Store("\"2001\":3", ""));
		s.Run(LogIn);
		Assert.Contains("[fb] score of Oyuncu: 1", s.Run(ToLevel1));
		Assert.Contains("\"1000\": 1", File.ReadAllText(Path.Combine(s.DataDir, "facebook.json")));
		// the permission asked on the way leaves no dialog blocking the level's
		Assert.Contains("dialogs: ChatDialog", s.Run("press ChatButton", "show"));
	}

	[Fact]
	public void AskingForLivesLogsInFirstThenAsksTheFriends()
	{
		ExampleSession s = Start("facebook.json", Store("", ""));
		// While logged out the first press only logs in; the second press sends one request to the
		// three friends, which leaves three life_request entries.
		Assert.Contains("[fb] logged in as Oyuncu", s.Run("press AskLifeButton", "wait 0.3"));
		Assert.Contains("dialogs: FBConnectDialog", s.Run("show"));
		s.Run("press FBConnectCloseButton");
		Assert.Contains("[fb] request \"Can İste\" to 2001,2002,2003:", s.Run("press AskLifeButton", "wait 0.3"));
		Assert.Equal(3, Requests(s).FindAll(r => r[1] == "life_request").Count);
	}

	[Fact]
	public void RequestsAreListedSelectedAndAnsweredWithLivesUpToFive()
	{
		// Two asks plus three responses from one friend make five rows, so the badge reads 5.
		ExampleSession s = Start("facebook.json", Store("", Req("a1", "2001", "request") + "," + Req("a2", "2002", "request") + ","
			+ Req("b1", "2003", "response") + "," + Req("b2", "2003", "response") + "," + Req("b3", "2003", "response")));
		// Losing two lives leaves room for the answered responses; the check after sending expects
		// 5 lives.
		s.Run("press Player DecreaseHealth", "press Player DecreaseHealth");
		s.Run(LogIn);
		Assert.Contains("RequestsBadgeText: 5", s.Run("show"));
		s.Run("press RequestsButton", "wait 0.3");
		string shown = s.Run("show");
		Assert.Contains("dialogs: FBRequestsDialog", shown);
		Assert.Contains("RequestName: AYŞE", shown);
		Assert.Contains("RequestName: MEHMET", shown);
		Assert.Equal(3, Regex.Matches(shown, "RequestName: ZEYNEP").Count);
		Assert.Equal(5, Regex.Matches(shown, "RequestToggle: off").Count);
		s.Run("toggle SelectAllToggle on");
		Assert.Equal(5, Regex.Matches(s.Run("show"), "RequestToggle: on").Count);
		// Only the two askers receive gifts; the responses are consumed, so nothing stays
		// addressed to 1000 and two life_response entries are added.
		Assert.Contains("[fb] request \"Can Gönder\" to 2001,2002:", s.Run("press SendRequestsButton", "wait 0.5"));
		Assert.Contains("lives 5,", s.Run("show"));
		List<string[]> left = Requests(s);
		Assert.DoesNotContain(left, r => r[0] == "1000");
		Assert.Equal(2, left.FindAll(r => r[1] == "life_response").Count);
	}

	[Fact]
	public void LivesGoOutInBatchesOfFiftyAndUncheckedRequestsStay()
	{
		// Fifty-two asks come from 3000..3051, and Store gets more = 52 so that each sender is a
		// known user.
		string asks = Req("a0", "3000", "request");
		for (int i = 1; i < 52; i++)
			asks += "," + Req("a" + i, (3000 + i).ToString(), "request");
		ExampleSession s = Start("facebook.json", Store("", asks, 52));
		s.Run(LogIn);
		// Selecting all and then turning RequestToggle off leaves 51 of the 52 rows checked.
		s.Run("press RequestsButton", "wait 0.3", "toggle SelectAllToggle on", "toggle RequestToggle off");
		string sent = s.Run("press SendRequestsButton", "wait 0.5");
		// Each match captures one send's id list, so the 51 recipients appear as a batch of 50 and
		// a batch of 1.
		MatchCollection batches = Regex.Matches(sent, "request \"Can Gönder\" to ([0-9,]*):");
		Assert.Equal(2, batches.Count);
		Assert.Equal(50, batches[0].Groups[1].Value.Split(',').Length);
		Assert.Single(batches[1].Groups[1].Value.Split(','));
		List<string[]> left = Requests(s);
		Assert.Single(left, r => r[0] == "1000");
		Assert.Equal(51, left.FindAll(r => r[1] == "life_response").Count);
		// handled rows leave the badge and the dialog
		Assert.Contains("RequestsBadgeText: 1\n", s.Run("show"));
		Assert.Single(Regex.Matches(s.Run("press RequestsButton", "wait 0.3", "show"), "RequestName"));
	}

	[Fact]
	public void ChatFetchesTheLevelsMessagesPostsAndRefreshesEveryTenSeconds()
	{
		// The chat holds one message for level 1 and one for level 2, and the service puts the
		// player at level 2.
		ExampleSession s = Start("chat.json", "[{\"id\":1,\"level_no\":1,\"nick\":\"Ayşe\",\"fbId\":\"2001\",\"message\":\"Merhaba\",\"date\":\"\"},"
			+ "{\"id\":2,\"level_no\":2,\"nick\":\"Mehmet\",\"fbId\":\"2002\",\"message\":\"Selam\",\"date\":\"\"}]", "facebook.json", Store("\"1000\":2", ""));
		string chat = Path.Combine(s.DataDir, "chat.json");
		s.Run(LogIn);
		// the map adopts level 2 and posts it once publish permission is granted
		s.Run(ToMap);
		s.Run("press Level_1", "wait 1");
		// The closing bracket is trimmed so that a level 1 message can be appended to the file
		// after the level has opened; it appears once the chat is opened.
		File.WriteAllText(chat, File.ReadAllText(chat).TrimEnd(']') + ",{\"id\":3,\"level_no\":1,\"nick\":\"Zeynep\",\"fbId\":\"2003\",\"message\":\"Yeni\",\"date\":\"\"}]");
		string shown = s.Run("press ChatButton", "show");
		Assert.Contains("ChatMessage: Merhaba", shown);
		Assert.Contains("ChatMessage: Yeni", shown);
		Assert.DoesNotContain("Selam", shown);
		s.Run("type ChatInput Nasılsın", "press ChatSendButton");
		Assert.Contains("\"nick\":\"Oyuncu\",\"fbId\":\"1000\",\"message\":\"Nasılsın\"", File.ReadAllText(chat));
		// A single match shows that the sent message is listed once.
		Assert.Single(Regex.Matches(s.Run("show"), "ChatMessage: Nasılsın"));
		File.WriteAllText(chat, File.ReadAllText(chat).TrimEnd(']') + ",{\"id\":5,\"level_no\":1,\"nick\":\"Zeynep\",\"fbId\":\"2003\",\"message\":\"Sonra\",\"date\":\"\"}]");
		// After 9 seconds the message appended to the file is still missing; another 1.2 seconds
		// crosses the ten-second refresh.
		Assert.DoesNotContain("Sonra", s.Run("wait 9", "show"));
		Assert.Contains("ChatMessage: Sonra", s.Run("wait 1.2", "show"));
		// another level's chat has its older messages
		s.Run("press ChatCloseButton", "press SettingsButton", "press BackButton", "wait 1", "press Level_2", "wait 1");
		Assert.Contains("ChatMessage: Selam", s.Run("press ChatButton", "show"));
	}

	[Fact]
	public void ChatLoggedOutFetchesAndSendsNothing()
	{
		// No facebook.json is given, and the player never logs in.
		ExampleSession s = Start("chat.json", "[{\"id\":1,\"level_no\":1,\"nick\":\"Ayşe\",\"fbId\":\"2001\",\"message\":\"Merhaba\",\"date\":\"\"}]");
		s.Run(ToLevel1);
		s.Run("press ChatButton", "type ChatInput Selam", "press ChatSendButton");
		string shown = s.Run("show");
		Assert.Contains("dialogs: ChatDialog", shown);
		Assert.DoesNotContain("ChatMessage", shown);
		Assert.DoesNotContain("Selam", File.ReadAllText(Path.Combine(s.DataDir, "chat.json")));
	}

	[Fact]
	public void WordSuggestionTakesTheChainAndSendsItOrJustClosesWhenEmpty()
	{
		ExampleSession s = Start();
		s.Run(ToLevel1);
		// With no chain tapped, sending reaches no server and closes the dialog.
		Assert.DoesNotContain("[server]", s.Run("press WordSuggestButton", "press SuggestSendButton"));
		Assert.Contains("dialogs: none", s.Run("show"));
		// The two taps build the chain that the dialog then shows as BA.
		s.Run("tap 1 2", "tap 1 3", "press WordSuggestButton");
		Assert.Contains("SuggestWord: BA", s.Run("show"));
		s.Run("type SuggestDesc bir hece");
		Assert.Contains("[server] suggestion: BA - bir hece", s.Run("press SuggestSendButton"));
		Assert.Contains("{\"onerilenKelime\":\"BA\",\"aciklama\":\"bir hece\"}", File.ReadAllText(Path.Combine(s.DataDir, "suggestions.json")));
		// The dialog script is read directly to confirm that both the word and the description are
		// cleared after sending.
		WordSuggestDialogScript d = UnityEngine.Object.FindObjectOfType<WordSuggestDialogScript>();
		Assert.Equal("", d._text.text + d._desc.text);
		Assert.Contains("dialogs: none", s.Run("show"));
	}
}
