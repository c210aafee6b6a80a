namespace garvoVo.Logic.RENRATRO.EmbeddedMaps
{
    /// <summary>Which rows of the map lie half a hex to the right: SmallM the odd rows, RenraTro the even rows.</summary>
    public enum MapType
    {
        SmallM,
        RenraTro
    }
}
