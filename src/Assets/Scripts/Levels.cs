// Scene indices loaded through the loading screen (scene 1)
public enum Levels {
	Game = 2,
	Store = 3
}
