/// <summary>
/// The only road type, Road_grass, is value 0 and the default.
/// </summary>
public enum RoadType {
	Road_grass
}
