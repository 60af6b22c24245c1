/// <summary>
/// Planet themes; saved and loaded as their number.
/// </summary>
public enum PlanetType
{
}
