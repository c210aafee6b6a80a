namespace garvoVo.Logic.Base.garvoVoMessaging.Messages
{
    /// <summary>Where a game's logic sends what happens and what it asks the players; each game derives its own interface.</summary>
    public interface IMessageManagerBase
    {
    }
}
