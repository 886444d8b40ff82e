/// <summary>
/// 0 to 5 are the six colours, one for each truck; the special boxes follow in the order the
/// levels bring them in.
/// </summary>
public enum BoxType {
	Gray = 0,
	Black = 6,
	Chemical = 7,
	Mystery = 8,
	TarBox = 9,
	Woods = 10,
	Timer = 11,
	Bomb = 12,
	Fragile = 13,
	Damaged = 14,
	chained = 15
}

public enum Direction {
	Left,
	Right
}

public enum TruckState {
	Idle,
	Leaving,
	Coming
}

public class GameConstants {
	/// <summary>
	/// Downward; GamePlayManager.updateSpeed lowers it with each delivered box and the sand watch
	/// adds 1.5 to it for a while.
	/// </summary>
	public static float gameGravity = -2f;

	public const string MainMenu = "MainMenu";
	public const string LevelScene = "LevelScene";
	public const string StageMenuScene = "StageMenuScene";
}
