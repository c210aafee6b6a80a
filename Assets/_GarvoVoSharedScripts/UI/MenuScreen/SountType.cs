namespace Assets._GarvoVoSharedScripts.UI.MenuScreen
{
    /// <summary>Music follows the music switch, FX the sound switch; NoMusic_FX sounds only while the music is off.</summary>
    public enum SountType
    {
        FX,
        Music,
        NoMusic_FX
    }
}
