namespace garvoVo.BaseLogic.Tools
{
    /// <summary>
    /// The server's dispatch of end-turn messages by type (IGameLogicController.CreateServerEndTurnTypeSwitch); only the
    /// server, which is not part of this program, gives it cases.
    /// </summary>
    public class TypeSwitch
    {
    }
}
