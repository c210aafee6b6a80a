using System;
using System.Collections.Generic;
using Promises;
using UnityEngine;

/// <summary>
/// Stands in for the profile picture download: without a server each picture url gets one blank texture named after
/// it (the same texture for the same url), answered at once.
/// </summary>
public class ProfilePicsRepo : zfMonoBehaviourSingleton<ProfilePicsRepo>
{
    private static readonly Dictionary<string, Texture> pictures = new Dictionary<string, Texture>();

    public Promise<Tuple<string, Texture>> GetProfilePic(string imageUrl)
    {
        var picture = new Deferred<Tuple<string, Texture>>();
        picture.Resolve(Tuple.Create(imageUrl, Picture(imageUrl)));
        return picture.Promise();
    }

    public static Texture Picture(string imageUrl)
    {
        string key = imageUrl ?? "";
        lock (pictures)
        {
            Texture texture;
            if (!pictures.TryGetValue(key, out texture))
            {
                texture = new Texture2D(1, 1) { name = key };
                pictures[key] = texture;
            }
            return texture;
        }
    }
}
