/*
 * Checks the screen and popup stack that MainSystemManager keeps. ChangePrefab swaps the current
 * screen, LoadPrefab layers popups or screen parts above it, and RemoveLastPrefab and RemovePrefab
 * close them. Each test builds a new headless root with its own temporary data folder. After each
 * change the test calls Headless.Frame, so that Unity's deferred Destroy has taken effect before
 * the GameObjects are compared with null.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Prefab = MainSystemManager.PREFAB_INDEX;

namespace Game.Tests
{
	public class ScreenStackTests
	{
		readonly MainSystemManager manager;

		/// <summary>
		/// Resets the headless runtime and points persistentDataPath at a new folder under the temp
		/// directory, so no test reads files that another test wrote. It then runs one frame so the
		/// new component's start-up has run before the test body.
		/// </summary>
		public ScreenStackTests()
		{
			Headless.Reset();
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "screens-" + Guid.NewGuid().ToString("N"));
			manager = Headless.CreateRoot("MainSystemManager").AddComponent<MainSystemManager>();
			Headless.Frame();
		}

		[Fact]
		public void ChangePrefabReplacesTheScreenAndClosesItsPopups()
		{
			GameObject battle = MainSystemManager.ChangePrefab(Prefab.BATTLE);
			GameObject alert = MainSystemManager.LoadPrefab(Prefab.AlERTPOPUP);
			GameObject ready = MainSystemManager.ChangePrefab(Prefab.READY);
			// A whole frame must pass before the old screen and its popup read as null.
			Headless.Frame();
			Assert.True(battle == null && alert == null);
			Assert.Same(ready, manager.curObject);
			Assert.Equal(Prefab.READY, MainSystemManager.curPrefabIndex);
			Assert.False(manager.CheckPrefabLoaded());
		}

		[Fact]
		public void RemoveLastPrefabClosesTheTopPopupNotAScreenPartAboveIt()
		{
			GameObject battle = MainSystemManager.ChangePrefab(Prefab.BATTLE);
			GameObject alert = MainSystemManager.LoadPrefab(Prefab.AlERTPOPUP);
			GameObject confirm = MainSystemManager.LoadPrefab(Prefab.CONFIRMPOPUP);
			GameObject topArea = MainSystemManager.LoadPrefab(Prefab.TOP_AREA);
			// TOP_AREA, loaded last, does not become the current screen: curObject and
			// curPrefabIndex still name BATTLE.
			Assert.Same(battle, manager.curObject);
			Assert.Equal(Prefab.BATTLE, MainSystemManager.curPrefabIndex);

			// The first removal skips TOP_AREA and closes CONFIRMPOPUP, the topmost popup. The
			// second closes AlERTPOPUP, after which only screen parts remain and CheckPrefabLoaded
			// is false.
			manager.RemoveLastPrefab();
			Headless.Frame();
			Assert.True(confirm == null);
			Assert.True(alert != null && topArea != null && battle != null);
			Assert.True(manager.CheckPrefabLoaded());

			manager.RemoveLastPrefab();
			Headless.Frame();
			Assert.True(alert == null && topArea != null);
			Assert.False(manager.CheckPrefabLoaded());
		}

		[Fact]
		public void RemovePrefabClosesTheTopmostOfThatPopupOrItsVariant()
		{
			GameObject first = MainSystemManager.LoadPrefab(Prefab.AlERTPOPUP);
			GameObject confirmEx = MainSystemManager.LoadPrefab(Prefab.CONFIRMPOPUP_EX);
			GameObject second = MainSystemManager.LoadPrefab(Prefab.AlERTPOPUP);
			GameObject confirm = MainSystemManager.LoadPrefab(Prefab.CONFIRMPOPUP);

			// With two AlERTPOPUP entries on the stack, only the later one (second) closes, and
			// the popups around it stay.
			MainSystemManager.RemovePrefab(Prefab.AlERTPOPUP);
			Headless.Frame();
			Assert.True(second == null && first != null && confirm != null);

			// ConfirmPopup closes itself as CONFIRMPOPUP: that also closes a CONFIRMPOPUP_EX
			MainSystemManager.RemovePrefab(Prefab.CONFIRMPOPUP);
			MainSystemManager.RemovePrefab(Prefab.CONFIRMPOPUP);
			Headless.Frame();
			Assert.True(confirm == null && confirmEx == null && first != null);
		}
	}
}
