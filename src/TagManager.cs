/// <summary>
/// Tags and layers the scripts compare against. Layers 26 and 27 are the ice and the ice breaker.
/// </summary>
public static class TagManager
{
	public const string checkpoint = "Checkpoint";
	public const string spawnArea = "SpawnArea";
	public const int obstacleLayer = 8;
}
