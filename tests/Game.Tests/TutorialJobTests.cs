using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A new account's tutorial, from the lobby's guide to the free decoration and back to the lobby.
	public class TutorialJobTests : JobTest
	{
		[Fact]
		public void NewAccountsTutorialPlaysItsSongGivesTheFreeDecorationAndEndsInTheLobby()
		{
			EnterLobby("Tutee01", false);
			Assert.True(ReceivedData.inst.isTutorialMode);
			Run("waitfor GuidePopup._isFullTextShow 10");
			Assert.Equal(TextManager.GetText("txtTutoGuide_1"), Find<GuidePopup>().txtBody.text);

			// The guide's touch plays the tutorial song of src/Resources/tuto/tutorial: three notes, D, J and K.
			Run("click GuidePopup.OnClickedBox", "waitfor NoteController.isPlaying 30");
			NoteController notes = Find<NoteController>();
			Assert.Equal("Tutorial", GlobalVar.MusicFileAsset);
			Assert.Equal(3, notes.noteTotal);
			Assert.True(Find<FingerPointer>() != null, "no finger on the lane of the first note\n" + output);

			// Its end goes to the gacha, which draws the free decoration (struct 8) with no server call.
			Run("waitfor Gacha 15", "waitfor GuidePopup._isFullTextShow 10");
			Assert.Equal(TextManager.GetText("txtTutoGuide_9"), Find<GuidePopup>().txtBody.text);
			Assert.Equal(1, ReceivedData.inst.myData.getEquipmentedItemIDX(8));
			// The account owns it from the start: the server takes the slot (and the next login shows it placed).
			Assert.Equal("0101010000000001", ServerAccount().themes[0].theme_slot);
			Run("click GuidePopup.OnClickedBox", "wait 0.5", "waitfor GuidePopup._isFullTextShow 10");
			Assert.Equal(TextManager.GetText("txtTutoGuide_10"), Find<GuidePopup>().txtBody.text);

			Run("click GuidePopup.OnClickedBox", "waitfor Lobby 30", "wait 1");
			Assert.False(ReceivedData.inst.isTutorialMode);
			Assert.Equal(Shown(ServerAccount().gold), Find<TopArea>().goldText.text);
		}
	}
}
