using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using solvoLix.FSM;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using UnityEngine;
using Xunit;

namespace DNG.Tests
{
	/// <summary>
	/// The framework rules the game's jobs rest on: save and load, state switching, button clicks,
	/// view messages and localization fallback.
	/// </summary>
	public class FrameworkTests : IDisposable
	{
		private readonly string prefsPath = Path.Combine(Path.GetTempPath(), "FrameworkTests-" + Path.GetRandomFileName() + ".json");

		public FrameworkTests()
		{
			EngineLoop.Reset();
			PlayerPrefs.FilePath = prefsPath;
		}

		public void Dispose()
		{
			File.Delete(prefsPath);
		}

		/// <summary>A scene controller that records the handlers called on it.</summary>
		public class TestScene : ZZScene
		{
			public List<string> calls = new List<string>();

			public void OnClickTest(GameObject _obj) { calls.Add("OnClickTest " + _obj.name); }
			public void OnClickIndex(int _index) { calls.Add("OnClickIndex " + _index); }
		}

		/// <summary>A state that records its start and end.</summary>
		public class TestState : ZZFSMState
		{
			public List<string> calls = new List<string>();

			public override void StateStart() { calls.Add("start"); }
			public override void StateEnd() { calls.Add("end"); }
		}

		public class TestStateA : TestState { }
		public class TestStateB : TestState { }

		/// <summary>A view panel with a private receiver and a parameterless one.</summary>
		public class TestPanel : ZZViewReceiverPanel
		{
			public List<string> calls = new List<string>();

			private void ShowTest(Hashtable _param) { calls.Add("ShowTest " + _param["n"]); }
			void HideTest() { calls.Add("HideTest"); }
		}

		static TestScene MakeScene()
		{
			return new GameObject("Scene").AddComponent<TestScene>();
		}

		static GameObject MakeButton<TSender>(string _handler) where TSender : ZZGUIEventSender
		{
			GameObject button = new GameObject("Button - Test");
			button.AddComponent<tk2dUIItem>();
			button.AddComponent<ZZViewSender>().functionName = _handler;
			button.AddComponent<TSender>();
			return button;
		}

		[Fact]
		public void SaveAndLoadGiveBackAnEqualGame()
		{
			ZZDP_Game game = new ZZDP_Game();
			ZZGlobalSingletonData<ZZDP_Game>.Instance = game;
			game.Init();
			game.player.Gold = 1234;
			game.Mode = GameMode.GM_Dungeon;
			game.skills.ActiveSkills[1] = new ZZDP_Skill("AS_Stun");
			game.skills.EnemyStunCounter = 2;

			ZZGameManager manager = new ZZGameManager();
			manager.SaveGameData(game);
			string saved = PlayerPrefs.GetString(ZZGameManager.SaveKey);

			ZZDP_Game loaded = (ZZDP_Game)manager.LoadGameData(null);
			manager.SaveGameData(loaded);

			Assert.NotSame(game, loaded);
			Assert.Equal(1234, loaded.player.Gold);
			Assert.Contains(loaded.player.CurrentPartner, loaded.player.PartnerPool);
			Assert.Equal("AS_Stun", loaded.skills.ActiveSkills[1].Name);
			Assert.Equal(2, loaded.skills.EnemyStunCounter);
			Assert.Equal(saved, PlayerPrefs.GetString(ZZGameManager.SaveKey));
		}

		[Fact]
		public void LoadWithNothingSavedGivesTheCurrentGame()
		{
			ZZDP_Game current = new ZZDP_Game();

			Assert.Same(current, new ZZGameManager().LoadGameData(current));
		}

		[Fact]
		public void SetStateEndsTheCurrentStateAndStartsTheNext()
		{
			TestScene scene = MakeScene();
			TestStateA a = scene.gameObject.AddComponent<TestStateA>();
			TestStateB b = scene.gameObject.AddComponent<TestStateB>();

			scene.SendMessage("SetState", "TestStateA");
			scene.SendMessage("SetState", "TestStateB");

			Assert.Equal(new[] { "start", "end" }, a.calls);
			Assert.False(a.enabled);
			Assert.Equal(new[] { "start" }, b.calls);
			Assert.True(b.enabled);
		}

		[Fact]
		public void SetStateAddsAGameStateByClassName()
		{
			TestScene scene = MakeScene();

			scene.SetState("ZZFSM_DungeonStart");

			Assert.NotNull(scene.GetComponent<ZZFSM_DungeonStart>());
		}

		[Fact]
		public void AClickReachesTheSceneHandlerWithTheButton()
		{
			TestScene scene = MakeScene();
			GameObject button = MakeButton<ZZTk2dGUIEventSenderButtonClick>("OnClickTest");

			button.GetComponent<tk2dUIItem>().SimulateClick();

			Assert.Equal(new[] { "OnClickTest Button - Test" }, scene.calls);
		}

		[Fact]
		public void AListButtonClickHandsItsIndex()
		{
			TestScene scene = MakeScene();
			GameObject button = MakeButton<ZZTk2dGUIEventSenderScrollListButtonClick>("OnClickIndex");
			button.SendMessage("SetButtonIndex", 3);

			button.GetComponent<tk2dUIItem>().SimulateClick();

			Assert.Equal(new[] { "OnClickIndex 3" }, scene.calls);
		}

		[Fact]
		public void ViewMessagesAreLoggedAndReachThePanelsThatHaveTheMethod()
		{
			TestScene scene = MakeScene();
			GameObject panelObject = new GameObject("Panel");
			new GameObject("Label - Name").transform.parent = panelObject.transform;
			TestPanel panel = panelObject.AddComponent<TestPanel>();
			new GameObject("Other").AddComponent<ZZViewReceiverPanel>();
			List<string> log = new List<string>();
			Application.LogCallback record = (condition, stackTrace, type) => log.Add(condition);
			Application.logMessageReceived += record;

			scene.BroadCastViewMessage("ShowTest", new Hashtable { { "n", 1 }, { "b", "x" } });
			scene.BroadCastViewMessage("HideTest", new Hashtable());
			Application.logMessageReceived -= record;

			Assert.Equal(new[] { "view: ShowTest {b=x, n=1}", "view: HideTest {}" }, log);
			Assert.Equal(new[] { "ShowTest 1", "HideTest" }, panel.calls);
			Assert.True(panel.guiObjects.ContainsKey("Label - Name"));
		}

		[Fact]
		public void LocalizationFallsBackToTheKey()
		{
			ZZLocalizationManager localization = new ZZLocalizationManager();
			localization.currentLanguage = "English";

			Assert.Equal("No_Such_Key", localization.Get("No_Such_Key"));
		}
	}
}
