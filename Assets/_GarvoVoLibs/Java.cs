namespace Assets._GarvoVoLibs.Java
{
    /// <summary>The company's Android (Java) bridge: the profile screen only imports its namespace, nothing of it is called.</summary>
    internal static class Marker
    {
    }
}
