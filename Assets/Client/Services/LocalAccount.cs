using System;
using UnityEngine;

/// <summary>
/// Stands in for the sign-in service's account: this device's account is one id made on the first start and kept in
/// PlayerPrefs ("AccountId"), its name "Player" and the id's first four digits (kept as "AccountName").
/// </summary>
public static class LocalAccount
{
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

    public static string DisplayName
    {
        get { return PlayerPrefs.GetString("AccountName", "Player " + Id.ToString().Substring(0, 4)); }
    }
}
