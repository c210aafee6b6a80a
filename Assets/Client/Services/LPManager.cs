using System;
using Promises;

/// <summary>
/// Stands in for the login provider's session (sign-in to the game server and the game it is about): the login
/// succeeds at once with the account id (the identity service registered it on the server stand-in), and the session's game is the one on screen.
/// </summary>
public class LPManager : zfMonoBehaviourSingleton<LPManager>
{
    public Guid CurrentGameID
    {
        get { return GameHolder.Instance == null ? Guid.Empty : GameHolder.Instance.CurrentGameGuid; }
    }

    public Promise<string> Login()
    {
        var session = new Deferred<string>();
        session.Resolve(LocalAccount.Id.ToString());
        return session.Promise();
    }
}
