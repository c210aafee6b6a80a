/*
 * Finds another online game in which it is this user's turn and offers it as a jump target,
 * showing the opponent's picture and name. UpdateData stores the chosen game's id, with Guid.Empty
 * meaning none. Clicked checks that id and then switches to the game.
 */
using System.Linq;
using garvoVo;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;
using UnityEngine.UI;

public class GoToNextGameManager : zfMonoBehaviourSingleton<GoToNextGameManager> {
	[SerializeField] private RawImage profilePic;
	[SerializeField] private Text          name;
	private        System.Guid            chosenGameGuid;

	public void UpdateData() {
		if (!SRManager.Instance.IsOnline) {
			profilePic.gameObject.SetActive(false);
			name.gameObject.SetActive(false);
			GetComponent<Button>().interactable = false;
			return;
		}
		Game nextGame = null;
		// Skips local and RACE games, the current game, ended games and games where someone else
		// is to move, and skips every game during the tutorial. Of the rest, it keeps the game
		// whose next turn is due earliest.
		foreach (var pair in GameHolderBase<Game, Player, Statistics>.Instance.Games) {
			if (pair.Value.IsLocal 
				|| pair.Value.Data.MetaGameInfos.GameType == GameType.RACE 
				|| pair.Key == GameHolderBase<Game, Player, Statistics>.Instance.CurrentGameGuid 
				|| pair.Value.Data.CurrentPlayer != garvoVoIdentityManager.Instance.garvoVoId 
				|| MainGameScreenManager.Instance.InTutorial 
				|| pair.Value.Data.MetaGameInfos.GameEnded) {
				continue;
			}
			if (nextGame == null || nextGame.MetaGameInfos.NextTurnDueTime > pair.Value.Data.MetaGameInfos.NextTurnDueTime) {
				nextGame = pair.Value.Data;
			}
		}
		if (nextGame == null) {
			profilePic.gameObject.SetActive(false);
			name.gameObject.SetActive(false);
			GetComponent<Button>().interactable = false;
			chosenGameGuid = System.Guid.Empty;
			return;
		}
		profilePic.gameObject.SetActive(true);
		name.gameObject.SetActive(true);
		GetComponent<Button>().interactable = true;
		// The player shown is the first one in that game whose id differs from this user's.
		Player player = nextGame.Players.Values.First(other => other.Id != garvoVoIdentityManager.Instance.garvoVoId);
		ProfilePicsRepo.Instance.GetProfilePic(player.ImageUrl).Done(tuple => {
			profilePic.texture = tuple.Item2;
		});
		name.text = player.Name;
		chosenGameGuid = nextGame.Id;
	}

	public void Clicked() {
		if (chosenGameGuid == System.Guid.Empty) {
			return;
		}
		// If the current game has ended, it is archived through the game hub and removed from the
		// local list before switching away.
		if (GameHolderBase<Game, Player, Statistics>.Instance.GetCurrentGameData().Data.MetaGameInfos.GameEnded) {
			MessageManager.GameHub.ArchiveGame(new GuidSignal(GameHolderBase<Game, Player, Statistics>.Instance.CurrentGameGuid));
			GameHolderBase<Game, Player, Statistics>.Instance.Games.Remove(GameHolderBase<Game, Player, Statistics>.Instance.CurrentGameGuid);
		}
		RaceViewManager.Instance.HideClicked();
		MessageManager.Instance.RequestChangeGame(chosenGameGuid);
	}
}
