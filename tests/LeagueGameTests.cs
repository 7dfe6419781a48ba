using System.Linq;
using UnityEngine;
using Engine = UnityEngine.Engine;
using Xunit;

/// <summary>
/// Jobs 19–22: the league game between two hosts with the game server stand-in. Host A (10001) makes the
/// room, host B (10002) joins it from the room list, A starts.
/// </summary>
public class LeagueGameTests
{
	const string Keys = "\"UI Root/Keyboard/KeyboardManager/goLowerCaseKeyboard/";

	/// <summary>Both hosts logged in, in one room of that mode (0 turn by turn, 1 simultaneous), A has pressed Start.</summary>
	static (Proc a, Proc b) Room(Stands stands, int mode)
	{
		Proc a = stands.Host(), b = stands.Host();
		a.Do(StartTests.Login);
		b.Do(StartTests.Login.Replace("10001", "10002"));
		foreach (var game in new[] { a, b })
		{
			game.Do("wait 4");
			game.Do("send MainPageObj MoveLeagueOfWord");
			game.Do("wait 1");
			game.Do("click \"UI Root/Stage/0\" StageSelectObj StageBtnClick");
			game.Do("wait 1");
		}
		Until(stands.Server, "10001 <- OP_LOBBY_REQUEST");
		Until(stands.Server, "10002 <- OP_LOBBY_REQUEST");
		a.Do($"click \"UI Root/GameType/{mode}\" LobbyObj GameTypeTapBtnClick");
		a.Do("click \"UI Root/CreateRoom\" LobbyObj CreateRoomBtnClick");
		stands.Server.Expect("10001 -> OP_USER_GAME_READY");
		b.Do("click \"UI Root/RoomListBtn\" LobbyObj OnClickButtonRoomList");
		b.Do("wait 1");
		b.Do("click \"UI Root/RoomList/RoomListManager/uiGridRoomList/00000000/Button_Join\"");
		stands.Server.Expect("10002 -> OP_USER_GAME_READY");
		a.Do("wait 1");
		a.Do("click WattingRoomObj/WattingRoomManager/mStartBtn WattingRoomObj StartBtnClick");
		return (a, b);
	}

	/// <summary>The current word (the game's debug label), once its audio has played on both hosts.</summary>
	static string Word(Proc a, Proc b)
	{
		string word = null;
		for (int i = 0; i < 20 && word == null; i++)
		{
			a.Do("screen");
			System.Threading.Thread.Sleep(1000);
			word = a.Tail().LastOrDefault(l => l.StartsWith("[gui] Answer : "))?.Split(" : ")[1];
		}
		a.Expect("[sound] play " + word, 30);
		b.Expect("[sound] play " + word, 30);
		return word;
	}

	static void Type(Proc game, string text, bool submit = false)
	{
		foreach (char c in text)
			game.Do($"click {Keys}{c}\" \"UI Root/Keyboard\" OnClickAlphabetButton");
		if (submit)
			game.Do($"click {Keys}Submit\" \"UI Root/Keyboard\" OnClickSubmitButton");
		game.Do("wait 0.5");
	}

	/// <summary>Waits until any output line so far holds the text (for lines of two hosts in either order).</summary>
	static void Until(Proc proc, string text)
	{
		for (int i = 0; i < 300 && !proc.Saw(text); i++)
			System.Threading.Thread.Sleep(100);
		Assert.True(proc.Saw(text), text);
	}

	/// <summary>Looks at the screen until it shows the text; returns that line.</summary>
	static string Screen(Proc game, string text)
	{
		for (int i = 0; ; i++)
		{
			game.Do("screen");
			try { return game.Expect(text, 1); }
			catch (Xunit.Sdk.FailException) when (i < 20) { }
		}
	}

	[Fact]
	public void StartCountdownLoadsTheWordsAndOpensThePlaySceneWithTheFirstQuestion()
	{
		using var stands = new Stands();
		var (a, b) = Room(stands, 1);
		using (a) using (b)
		{
			// the play scene asks for its user list once the server has started the game
			stands.Server.Expect("10002 -> OP_USER_LIST_REQUEST", 40);
			Assert.True(stands.Server.Saw("10001 -> OP_GAME_DATA_LODING") && stands.Server.Saw("10002 -> OP_GAME_DATA_LODING"));
			string word = Word(a, b);
			Assert.True(stands.Web.Saw("/word/" + word + ".mp3"));
			Screen(a, "mTotalRoundLabel = Round 1/5");
			Screen(b, "mTotalRoundLabel = Round 1/5");
		}
	}

	[Fact]
	public void TurnsRelayTypingHintsAndJudgeAnswers()
	{
		using var stands = new Stands();
		var (a, b) = Room(stands, 0);
		using (a) using (b)
		{
			stands.Server.Expect("10002 -> OP_USER_LIST_REQUEST", 40);
			string word = Word(a, b);
			Type(a, "zq");
			Screen(b, "mContentLabel = zq");
			a.Do("click GamePlayObj/LOBGamePlayManager/mHintParentObj/Button_first_letters GamePlayObj FirstLettersBtnClick");
			Screen(a, "mContentLabel = " + word.Substring(0, (word.Length + 2) / 3) + "_");
			Type(a, "", true);
			stands.Server.Expect("10001 <- OP_REANSWER_CHANCE");
			a.Do("send GamePlayObj ReanswerOkProcess");
			Type(a, word, true);
			Screen(b, "mContentLabel = [00FF00]" + word + "[-]");
			// B's turn: a wrong answer, the second try declined
			stands.Server.Expect("10002 <- EV_NEXT_ROUND_START", 30);
			Word(a, b);
			Type(b, "zz", true);
			stands.Server.Expect("10002 <- OP_REANSWER_CHANCE");
			b.Do("send GamePlayObj ReanswerNoBtnClick");
			Screen(a, "mContentLabel = K*******i spelled it zz");
			stands.Server.Expect("10002 <- EV_GAME_RESULT", 15);
			Screen(a, "mContentLabel = The game is up.");
			Screen(b, "mContentLabel = The game is up.");
		}
	}

	[Fact]
	public void TimeOverEndsTheGameThenTheResultGoesBackToTheWaitingRoomOrTheLobby()
	{
		using var stands = new Stands();
		var (a, b) = Room(stands, 1);
		using (a) using (b)
		{
			stands.Server.Expect("10002 -> OP_USER_LIST_REQUEST", 40);
			string word = Word(a, b);
			Type(a, word, true);
			// B lets the answer time run out
			stands.Server.Expect("10002 <- OP_TIME_OVER", 45);
			Screen(b, "mContentLabel = Time is up, the correct spelling is [FF0000]" + word);
			stands.Server.Expect("10002 <- EV_GAME_RESULT", 15);
			a.Do("wait 4");
			Screen(a, "mResultParent/0/Label_result = Correct");
			a.Do("click GamePlayObj/LOBGamePlayManager/OkBtn GamePlayObj OkBtnClick");
			a.Do("wait 2");
			// a point event of ratio 2: the rewards come multiplied (word 5, winner 7), the labels show the base
			Screen(a, "Label_championship_prize = [FFFF00]7[FFFFFF] X 2[-]");
			a.Expect("mTotalPointsLabel = 24");
			a.Do("click GameResultObj/LOBGameResultManager/WaitingRoomBtn GameResultObj GoWattingRoomBtnClick");
			a.Do("wait 2");
			Screen(a, "WattingRoomObj/WattingRoomManager/mUserViewerObj/0/Player/UserName = Hong Gildong");
			// B leaves the result screen to its 30 s countdown, which goes to the lobby
			b.Do("click GamePlayObj/LOBGamePlayManager/OkBtn GamePlayObj OkBtnClick");
			b.Do("wait 32");
			stands.Server.Expect("10002 -> OP_GO_LOBBY", 45);
			Screen(b, "LobbyObj/LobbyManager/mTicketCountLabel");
		}
	}

	[Fact]
	public void QuittingShowsTheDroppedGameResultThenTheLobby()
	{
		using var stands = new Stands();
		var (a, b) = Room(stands, 1);
		using (a) using (b)
		{
			stands.Server.Expect("10002 -> OP_USER_LIST_REQUEST", 40);
			Word(a, b);
			a.Do("key Escape");
			a.Do("click GamePlayObj/LOBGamePlayManager/mQuitObj/OkBtn GamePlayObj QuitOkBntClick");
			stands.Server.Expect("10001 <- OP_DROP_GAME_RESULT");
			a.Do("wait 2");
			Screen(a, "LOBGamePrivateResultManager/uiLabelTotalPoint = 0");
			a.Do("click GameResultObj/LOBGamePrivateResultManager/LobbyBtn GameResultObj GoLobbyBtnClick");
			a.Do("wait 2");
			Screen(a, "LobbyObj/LobbyManager/mTicketCountLabel");
		}
	}

	/// <summary>The play scene's manager in this process (no server): with the objects it finds, to destroy after.</summary>
	static LOBGamePlayManager PlayScene(out GameObject[] objects)
	{
		Engine.BeginBuild();
		objects = new[] { new GameObject(ObjectNames.m_SoundManager), new GameObject(ObjectNames.m_DataManager),
			new GameObject(ObjectNames.m_PhotonNetwork), new GameObject(ObjectNames.m_GamePlayObj) };
		objects[0].AddComponent<SoundManager>();
		objects[1].AddComponent<GameManager>();
		objects[2].AddComponent<GamePhoton>();
		var play = objects[3].AddComponent<LOBGamePlayManager>();
		Engine.EndBuild();
		GameManager.instant.LOBDataSet();
		return play;
	}

	[Fact]
	public void TieBreakRoundWithdrawsThePassHint()
	{
		var play = PlayScene(out var objects);
		try
		{
			LOBData.mMaxRound = 5;
			play.AddGameProcess();
			Transform hints = play.mHintParentObj.transform;
			Assert.False(hints.FindChild("Button_pass").GetComponent<UIButton>().isEnabled);
			Assert.True(hints.FindChild("Button_unique").GetComponent<UIButton>().isEnabled);
			Assert.Equal(4, LOBData.mCurrentRound);
		}
		finally
		{
			foreach (GameObject go in objects)
				Object.DestroyImmediate(go);
		}
	}

	[Fact]
	public void AHintThePlayerCannotAffordIsRefusedWithThePointPopup()
	{
		var play = PlayScene(out var objects);
		try
		{
			GameData.mPlayerData = new PlayerData { m_Point = 2f };
			LOBData.mGetPointFloat = 0.5f;
			LOBData.mMyTurn = true;
			play.mQuestionStep = QuestionStep.End;
			play.UniqueBtnClick();   // costs 3: no HintUse goes out (there is no server here to send it to)
			Assert.Equal("포인트가 부족합니다.\n(소모 포인트: 3)", play.mLowerPointLabel.text);
		}
		finally
		{
			foreach (GameObject go in objects)
				Object.DestroyImmediate(go);
			GameData.mPlayerData = new PlayerData();
			LOBData.mMyTurn = false;
		}
	}
}
