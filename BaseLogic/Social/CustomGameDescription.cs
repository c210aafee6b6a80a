using System;

namespace garvoVo.BaseLogic.Social
{
    /// <summary>What a custom game is created from.</summary>
    [Serializable]
    public class CustomGameDescription
    {
    }
}
