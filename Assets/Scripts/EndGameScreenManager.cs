/*
 * Shows the end-of-match screen for a two-player game: a title and sound chosen by how the game
 * ended, then each player's name, picture, score and placeholder rating texts. Init builds this
 * state. UpdateRanking runs later with rating results and replaces the placeholders with old and
 * new points and a rank image. The end button archives ranked and tournament games, then returns
 * to the main menu, and finally calls ExitGameClicked. That last call removes the replay unless
 * the player kept it. ShowBoardClicked and HideBoardClicked switch the overlay off and on so the
 * board can be seen underneath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Assets._GarvoVoLibs.Net;
using garvoVo.Logic.RENRATRO.Model;

public class EndGameScreenManager : zfMonoBehaviourSingleton<EndGameScreenManager>
{
    [SerializeField]
    private GameObject blocker;
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text playerOneName;
    [SerializeField]
    private RawImage playerOneImage;
    [SerializeField]
    private Text playerOneTotalScore;
    [SerializeField]
    private Text playerOneOldELO;
    [SerializeField]
    private Text playerOneNewELO;
    [SerializeField]
    private Text playerOneRank;

    [SerializeField]
    private Text playerOneOldELOLabel;
    [SerializeField]
    private Text playerOneNewELOLabel;
    [SerializeField]
    private Text playerOneRankLabel;

    [SerializeField]
    private Image playerOneVictoryImage;

    [SerializeField]
    private Image[] playerOneRankImages;


    [SerializeField]
    private Text playerTwoName;
    [SerializeField]
    private RawImage playerTwoImage;
    [SerializeField]
    private Text playerTwoTotalScore;
    [SerializeField]
    private Text playerTwoOldELO;
    [SerializeField]
    private Text playerTwoNewELO;
    [SerializeField]
    private Text playerTwoRank;

    [SerializeField]
    private Text playerTwoOldELOLabel;
    [SerializeField]
    private Text playerTwoNewELOLabel;
    [SerializeField]
    private Text playerTwoRankLabel;

    [SerializeField]
    private Image playerTwoVictoryImage;

    [SerializeField]
    private Image[] playerTwoRankImages;

    [SerializeField]
    private Button endButton;

    [SerializeField]
    private GameObject Background;
    [SerializeField]
    private Button RateButton;
    [SerializeField]
    private Button ShowBoardButton;
    [SerializeField]
    private Button HideBoardButton;
    [SerializeField]
    private Toggle ReplayToggle;
    /// <summary>
    /// Set by Init so that ExitGameClicked can name the replay of this game when the end button is
    /// pressed.
    /// </summary>
    private Guid gameid;

    public void Init(RENRATROScoreDetail playeroneScoreDetail, RENRATROScoreDetail playertwoScoreDetail, float playeronescore, float playertwoscore, Guid winnerid, bool regularwin, bool surrender)
    {
        MainGameScreenManager.Instance.MenuClicked(true);
        // The blocker and Background cover the board together; ShowBoardClicked turns both off.
        blocker.SetActive(true);
        //hide rank images
        foreach (var rankimage in playerOneRankImages)
        {
            // All rank images start hidden, and UpdateRanking turns on one image per player,
            // chosen from the rank name.
            rankimage.gameObject.SetActive(false);
        }

        //hide rank images
        foreach (var rankimage in playerTwoRankImages)
        {
            rankimage.gameObject.SetActive(false);
        }

        //set background status
        this.Background.gameObject.SetActive(true);
        // The rate button appears until RateUsClicked stores ShowRate = 1. The default of 0 means
        // it is shown the first time.
        this.RateButton.gameObject.SetActive(PlayerPrefs.GetInt("ShowRate", 0) != 1);
        this.ShowBoardButton.gameObject.SetActive(true);
        this.HideBoardButton.gameObject.SetActive(false);
        this.ShowBoardButton.interactable = true;

        //animate
        this.GetComponent<zfUGUITweener>().StartTransition("Enter");

        //update ui
        var game = GameManager.Instance.GetCurrentGameData();
        // The replay toggle is offered only for tournament and ranked games and always starts off.
        // Unless the player switches it on, ExitGameClicked removes the replay.
        this.ReplayToggle.gameObject.SetActive(game.Data.MetaGameInfos.GameType == garvoVo.BaseLogic.BaseModel.GameType.tournament || game.Data.MetaGameInfos.GameType == garvoVo.BaseLogic.BaseModel.GameType.Ranked);
        this.ReplayToggle.isOn= false;
        this.gameid = game.Data.Id;

        // The title is picked from three cases: a regular win without surrender, a surrender, and
        // any other result, which uses the timeout title.
        if (regularwin)
        {
            
            var winnerplayer = game.Data.Players[winnerid];
            // Takes the first player whose id differs from winnerid; in a two-player game this is
            // the opponent.
            var loserplayer = game.Data.Players.Values.First(player => player.Id != winnerid);
            var winnerscore = winnerplayer.Score;

            if (!surrender)
            {
                // A local game with no AI players uses the local title and skips hiding the rating
                // elements below.
                if (game.IsLocal && game.AiPlayers.Count == 0)
                {
                    SoundManager.Instance.Play("Win");
                    this.titleText.text = string.Format(ScriptLocalization.Get("Game Over Local"), winnerplayer.Name, winnerscore);
                }
                else
                {
                    // Otherwise the sound depends on whether the winner is a local player. A
                    // non-local winner plays "Loose", except when both players are AI
                    // (AiPlayers.Count is 2), which plays "Win" and uses the local title.
                    if (game.LocalPlayers.Contains(winnerid))
                    {
                        SoundManager.Instance.Play("Win");
                        this.titleText.text = string.Format(ScriptLocalization.Get("Game Over"), winnerplayer.Name, winnerscore, loserplayer.Name);
                    }
                    else if (game.AiPlayers.Count != 2)
                    {
                        SoundManager.Instance.Play("Loose");
                        this.titleText.text = string.Format(ScriptLocalization.Get("Game Over"), winnerplayer.Name, winnerscore, loserplayer.Name);
                    }
                    else
                    {
                        SoundManager.Instance.Play("Win");
                        this.titleText.text = string.Format(ScriptLocalization.Get("Game Over Local"), winnerplayer.Name, winnerscore);
                    }

                    //update elo
                    playerOneNewELO.gameObject.SetActive(false);
                    playerOneNewELOLabel.gameObject.SetActive(false);
                    playerOneOldELO.gameObject.SetActive(false);
                    playerOneOldELOLabel.gameObject.SetActive(false);
                    playerOneRank.gameObject.SetActive(false);
                    playerOneRankLabel.gameObject.SetActive(false);

                    playerTwoNewELO.gameObject.SetActive(false);
                    playerTwoNewELOLabel.gameObject.SetActive(false);
                    playerTwoOldELO.gameObject.SetActive(false);
                    playerTwoOldELOLabel.gameObject.SetActive(false);
                    playerTwoRank.gameObject.SetActive(false);
                    playerTwoRankLabel.gameObject.SetActive(false);

                    // Ranked games add a waiting note to the title, because rating results arrive
                    // later through UpdateRanking.
                    if (game.Data.MetaGameInfos.GameType == garvoVo.BaseLogic.BaseModel.GameType.Ranked)
                    {
                        this.titleText.text += ScriptLocalization.Get("Waiting for Ranking");
                    }
                }
            }
            else
            {
                // On surrender the sound still depends on whether the winner is local, but the
                // title names the loser instead of the winner.
                if (!game.LocalPlayers.Contains(winnerid))
                {
                    SoundManager.Instance.Play("Loose");
                }
                else
                {
                    SoundManager.Instance.Play("Win");
                }

                this.titleText.text = string.Format(ScriptLocalization.Get("Game Over Surrender"), loserplayer.Name);
            }
        }
        else
        {
            // Any result that is not a regular win names only the winner.
            var winnerplayer = game.Data.Players[winnerid];

            this.titleText.text = string.Format(ScriptLocalization.Get("Game Over Timeout"), winnerplayer.Name);
        }

        // The two panels follow the PlayerOneID/PlayerTwoID order, not winner and loser, so only
        // the victory images show who won.
        var playerOne = game.Data.Players[game.Data.PlayerOneID];
        var playerTwo = game.Data.Players[game.Data.PlayerTwoID];

        this.playerOneName.text = playerOne.Name;
        // Profile pictures load asynchronously, so each texture is set when its Done callback
        // fires, which may be after Init has returned.
        ProfileManager.GetProfileImage(playerOne.ImageUrl).Done(d =>
        {
            this.playerOneImage.texture = d;
        });
        // Scores are shown with one decimal place; for example, 12f becomes "12.0".
        this.playerOneTotalScore.text = playeronescore.ToString("F1");
        this.playerTwoName.text = playerTwo.Name;
        ProfileManager.GetProfileImage(playerTwo.ImageUrl).Done(d =>
        {
            this.playerTwoImage.texture = d;
        });
        this.playerTwoTotalScore.text = playertwoscore.ToString("F1");
        this.playerOneRankLabel.gameObject.SetActive(true);
        this.playerTwoRankLabel.gameObject.SetActive(true);

        // All six rank and rating texts get one shared string: "Not ranked game" for unranked
        // games, or "Waiting" for ranked ones until UpdateRanking replaces it.
        if (game.Data.MetaGameInfos.GameType != garvoVo.BaseLogic.BaseModel.GameType.Ranked)
        {
            this.playerTwoRank.text
                 = this.playerTwoNewELO.text
                 = this.playerTwoOldELO.text
                 = this.playerOneRank.text
                 = this.playerOneNewELO.text
                 = this.playerOneOldELO.text
                 = ScriptLocalization.Get("Not ranked game");
        }
        else
        {
            this.playerTwoRank.text
             = this.playerTwoNewELO.text
             = this.playerTwoOldELO.text
             = this.playerOneRank.text
             = this.playerOneNewELO.text
             = this.playerOneOldELO.text
             = ScriptLocalization.Get("Waiting");
        }

        // Any winnerid other than PlayerOneID, including one that matches neither player, marks
        // player two as the winner.
        if (winnerid == game.Data.PlayerOneID)
        {
            this.playerOneVictoryImage.gameObject.SetActive(true);
            this.playerTwoVictoryImage.gameObject.SetActive(false);
        }
        else
        {
            this.playerOneVictoryImage.gameObject.SetActive(false);
            this.playerTwoVictoryImage.gameObject.SetActive(true);
        }

        //register button clicked event
        this.endButton.onClick.RemoveAllListeners();
        this.endButton.onClick.AddListener(() =>
        {
            // Only ranked and tournament games are archived on the hub and removed from
            // GameManager.Games; other game types are kept.
            if (game.Data.MetaGameInfos.GameType == garvoVo.BaseLogic.BaseModel.GameType.Ranked || game.Data.MetaGameInfos.GameType == garvoVo.BaseLogic.BaseModel.GameType.tournament)
            {
                MessageManager.GameHub.ArchiveGame(new garvoVo.BaseLogic.garvoVoMessaging.Signals.GuidSignal(game.Data.Id));
                GameManager.Instance.Games.Remove(game.Data.Id);                
            }
            MainGameScreenManager.Instance.ToMainMenuClicked();
        });
        this.endButton.onClick.AddListener(ExitGameClicked);
    }

    /// <summary>
    /// matchResults holds the rating outcome. A null list means the game was unranked, and the
    /// screen then shows the "too short" message in place of the points.
    /// </summary>
    public void UpdateRanking(List<garvoVo.BaseLogic.Mechanics.ELO_Rating.ELOMatchResult> matchResults)
    {
        //we need a  game
        if (GameManager.Instance.GetCurrentGameData() == null)
        {
            return;
        }
        var game = GameManager.Instance.GetCurrentGameData().Data;

        //show ranking elements
        this.playerOneNewELO.gameObject.SetActive(true);
        this.playerOneNewELOLabel.gameObject.SetActive(true);
        this.playerOneOldELO.gameObject.SetActive(true);
        this.playerOneOldELOLabel.gameObject.SetActive(true);
        // The rank text stays hidden when there are results, because a rank image replaces it; it
        // is shown only in the null branch, to carry the message.
        this.playerOneRank.gameObject.SetActive(false);
        this.playerOneRankLabel.gameObject.SetActive(true);

        this.playerTwoNewELO.gameObject.SetActive(true);
        this.playerTwoNewELOLabel.gameObject.SetActive(true);
        this.playerTwoOldELO.gameObject.SetActive(true);
        this.playerTwoOldELOLabel.gameObject.SetActive(true);
        this.playerTwoRank.gameObject.SetActive(false);
        this.playerTwoRankLabel.gameObject.SetActive(true);

        var playerone = game.Players[game.PlayerOneID];

        if (matchResults != null)
        {
            this.playerOneRank.gameObject.SetActive(false);
            this.playerTwoRank.gameObject.SetActive(false);


            //get match result for each player
            var playeroneResult = matchResults.FirstOrDefault(result => result.AccountId == playerone.Id);

            var playertwo = game.Players[game.PlayerTwoID];
            var playertwoResult = matchResults.FirstOrDefault(result => result.AccountId == playertwo.Id);

            //generate elo change display for player one
            this.playerOneOldELO.text = playeroneResult.RankingPointsOld.ToString();
            this.playerOneNewELO.text = playeroneResult.RankingPoints.ToString();
            // The rank index is parsed from RankName after its first four characters. For example,
            // "Rank3" gives 3, which turns on playerOneRankImages[3].
            int rankIdOne = Convert.ToInt32(playeroneResult.RankName.Substring(4));
            this.playerOneRankImages[rankIdOne].gameObject.SetActive(true);

            //generate elo change display for player two
            this.playerTwoOldELO.text = playertwoResult.RankingPointsOld.ToString();
            this.playerTwoNewELO.text = playertwoResult.RankingPoints.ToString();
            int rankIdTwo = Convert.ToInt32(playertwoResult.RankName.Substring(4));
            this.playerTwoRankImages[rankIdTwo].gameObject.SetActive(true);
        }
        else
        {
            this.playerOneRank.gameObject.SetActive(true);
            this.playerTwoRank.gameObject.SetActive(true);

            this.playerOneOldELO.text =
                this.playerOneNewELO.text =
                this.playerOneRank.text =
                this.playerTwoOldELO.text =
                this.playerTwoNewELO.text =
                this.playerTwoRank.text =
                ScriptLocalization.Get("unrankedbecausetooshort");
        }

        //if we are autoplaying, leave the screen
        if (MenuManager.Instance.AutoMatchMake)
        {
            MainGameScreenManager.Instance.ToMainMenuClicked();
        }
    }

    /// <summary>
    /// Saving ShowRate = 1 keeps Init from showing the rate button in later games.
    /// </summary>
    public void RateUsClicked()
    {
        UniRate.Instance.RateIfNetworkAvailable();
        PlayerPrefs.SetInt("ShowRate", 1);
        this.RateButton.gameObject.SetActive(false);
    }

    public void ShowBoardClicked()
    {
        // Hides the blocker and background so the board is visible, and swaps in the hide button;
        // HideBoardClicked undoes each of these steps.
        this.blocker.gameObject.SetActive(false);
        this.ShowBoardButton.gameObject.SetActive(false);
        this.Background.gameObject.SetActive(false);
        this.HideBoardButton.gameObject.SetActive(true);
    }

    public void HideBoardClicked()
    {
        this.blocker.gameObject.SetActive(true);
        this.HideBoardButton.gameObject.SetActive(false);
        this.Background.gameObject.SetActive(true);
        this.ShowBoardButton.gameObject.SetActive(true);
    }

    public void ExitGameClicked()
    {
        // The replay is removed only when the toggle was offered (ranked or tournament games) and
        // left off. It is identified by "renratro" and the game id saved in Init.
        if(this.ReplayToggle.gameObject.activeSelf && !this.ReplayToggle.isOn)
        {
            Net.Net.Social.RemoveReplayFromAccount(new garvoVo.BaseLogic.garvoVoMessaging.Signals.RemoveReplayFromAccountSignal("renratro", this.gameid));
        }
    }
}
