namespace garvoVo.BaseLogic.AI
{
    /// <summary>An AI that a game's logic controller creates and runs for its players.</summary>
    public interface IBaseAi
    {
    }
}
