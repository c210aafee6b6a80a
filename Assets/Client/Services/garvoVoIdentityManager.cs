using System;
using Net.Net;
using Promises;

/// <summary>
/// Stands in for the company's identity service (register or sign in, the account id and the game's prefix on the
/// server): the identity is this device's account, registered on the server stand-in under its name when signing in;
/// without the server signing in never
/// completes.
/// </summary>
public class garvoVoIdentityManager : zfMonoBehaviourSingleton<garvoVoIdentityManager>
{
    public string GamePrefix = "renratro";

    public Guid garvoVoId
    {
        get { return LocalAccount.Id; }
    }

    public Promise RegisterOrLogin()
    {
        var signedIn = new Deferred();
        if (ServerStore.Reachable)
        {
            Social.Register(LocalAccount.Id, LocalAccount.DisplayName, GamePrefix);
            signedIn.Resolve();
        }
        else
        {
            _GarvoVoLibs.Db.LogWarning("Not signed in: no server (GAME_SERVER_DIR names no folder).");
        }
        return signedIn.Promise();
    }
}
