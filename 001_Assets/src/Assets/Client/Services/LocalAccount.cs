using System;
using UnityEngine;

/// <summary>
/// Stands in for the sign-in service's account: there is no server, so this device's account is one id made on the
/// first start and kept in PlayerPrefs ("AccountId"), with a fixed display name.
/// </summary>
public static class LocalAccount
{
    public const string DisplayName = "Player";

    public static Guid Id
    {
        get
        {
            Guid id;
            if (!Guid.TryParse(PlayerPrefs.GetString("AccountId", ""), out id))
            {
                id = Guid.NewGuid();
                PlayerPrefs.SetString("AccountId", id.ToString());
            }
            return id;
        }
    }
}
