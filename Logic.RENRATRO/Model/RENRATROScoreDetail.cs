namespace garvoVo.Logic.RENRATRO.Model
{
    /// <summary>How a player's final score is made up, as the end-game screen is handed it.</summary>
    public class RENRATROScoreDetail
    {
    }
}
