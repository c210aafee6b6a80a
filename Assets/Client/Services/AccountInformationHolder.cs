using System;

/// <summary>Stands in for the sign-in service's account holder: the signed-in account (this device's, LocalAccount, until the server names it).</summary>
public class AccountInformationHolder : zfMonoBehaviourSingleton<AccountInformationHolder>
{
    private Guid id;

    public Guid Id
    {
        get { return id == Guid.Empty ? LocalAccount.Id : id; }
        set { id = value; }
    }
}
