using System;
using Promises;

/// <summary>
/// Stands in for the company's identity service (register or sign in, the account id and the game's prefix on the
/// server): without a server the identity is this device's account, and signing in succeeds at once.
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
        signedIn.Resolve();
        return signedIn.Promise();
    }
}
