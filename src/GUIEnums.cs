// Panels of GUIController.guiPanels, in array order
public enum GUIPanels {
	MAIN,
	HUD,
	END,
	CREDITS,
	STATS
}

// Side a GUIElementAnimation hides to
public enum Directions {
	up,
	down,
	left,
	right
}
