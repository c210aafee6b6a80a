using garvoVo.Logic.RENRATRO.Model;

/// <summary>RENRATRO's invitation row (the scene object behind GameInviteNotificationBase).</summary>
public class GameInviteNotification : GameInviteNotificationBase<Game, Player, Statistics>
{
}
