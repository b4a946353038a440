/*
 * Tests framework pieces directly, without playing any scenes. Every test instance resets the
 * engine loop and gets its own randomly named prefs file in the temp folder, which Dispose deletes
 * so saves never cross between tests. The save test writes, loads and writes again, then compares
 * the stored strings. The view test checks message delivery to panels and their named children,
 * and the localization test checks fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using UnityEngine;
using Xunit;

namespace DNG.Tests
{
	/// <summary>
	/// The framework rules the game's jobs rest on and the player does not reach: a save and a load
	/// give an equal game, view messages reach the panels, localization falls back.
	/// </summary>
	public class FrameworkTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets a new random file name.
		/// </summary>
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

		/// <summary>A view panel with a private receiver and a parameterless one.</summary>
		public class TestPanel : ZZViewReceiverPanel
		{
			public List<string> calls = new List<string>();

			/// <summary>
			/// Both receivers are private, one taking a Hashtable and one taking no arguments. The
			/// broadcast still reaches them by name.
			/// </summary>
			private void ShowTest(Hashtable _param) { calls.Add("ShowTest " + _param["n"]); }
			void HideTest() { calls.Add("HideTest"); }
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
			// Saving the loaded game again must produce the exact string of the first save
			// (checked last), so the round trip keeps everything that is saved.
			manager.SaveGameData(loaded);

			Assert.NotSame(game, loaded);
			Assert.Equal(1234, loaded.player.Gold);
			// The loaded current partner must be found in the loaded partner pool.
			Assert.Contains(loaded.player.CurrentPartner, loaded.player.PartnerPool);
			Assert.Equal("AS_Stun", loaded.skills.ActiveSkills[1].Name);
			Assert.Equal(2, loaded.skills.EnemyStunCounter);
			Assert.Equal(saved, PlayerPrefs.GetString(ZZGameManager.SaveKey));
		}

		[Fact]
		public void ViewMessagesReachThePanelsThatHaveTheMethod()
		{
			ZZScene scene = new GameObject("Scene").AddComponent<ZZScene>();
			GameObject panelObject = new GameObject("Panel");
			new GameObject("Label - Name").transform.parent = panelObject.transform;
			TestPanel panel = panelObject.AddComponent<TestPanel>();
			// This panel lacks both methods, so the broadcast must pass over it while still
			// calling TestPanel.
			new GameObject("Other").AddComponent<ZZViewReceiverPanel>();

			scene.BroadCastViewMessage("ShowTest", new Hashtable { { "n", 1 } });
			scene.BroadCastViewMessage("HideTest", new Hashtable());

			Assert.Equal(new[] { "ShowTest 1", "HideTest" }, panel.calls);
			// The child object is registered in guiObjects under its own name.
			Assert.True(panel.guiObjects.ContainsKey("Label - Name"));
		}

		[Fact]
		public void LocalizationFallsBackToEnglishThenToTheKey()
		{
			ZZLocalizationManager localization = new ZZLocalizationManager();
			localization.currentLanguage = "Japanese";

			// The key has no Japanese text, so the English text comes back. An unknown key returns
			// the key itself.
			Assert.Equal("Unlock this job for {0} crystals?", localization.Get("JobUnlock_text"));
			Assert.Equal("No_Such_Key", localization.Get("No_Such_Key"));
		}
	}
}
