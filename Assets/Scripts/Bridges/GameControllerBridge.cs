using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;

namespace Assets.Scripts.Bridges
{
    /// <summary>Where the client's game-independent start commands reach RENRATRO's logic controller.</summary>
    public static class GameControllerBridge
    {
        /// <summary>
        /// Starts (or, for a loaded game, resumes) the game: the logic asks the decision the game waits for through
        /// the message manager (a new game: the first player's faction).
        /// </summary>
        public static void StartGame(IBaseGameBase game, IRENRATROMessageManager messageManager)
        {
            new GameLogicController().StartGame((Game)game, messageManager);
        }
    }
}
