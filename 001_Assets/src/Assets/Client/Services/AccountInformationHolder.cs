using System;

/// <summary>Stands in for the sign-in service's account holder: the signed-in account is this device's (LocalAccount).</summary>
public class AccountInformationHolder : zfMonoBehaviourSingleton<AccountInformationHolder>
{
    public Guid Id
    {
        get { return LocalAccount.Id; }
    }
}
