// Panels of StoreGUIController.stores, in array order
public enum StorePanels {
	MAIN,
	SPECIALPOWER,
	VANITY,
	COMPANIONS,
	UTILITIES,
	SINGLEUSE
}

// Saved as 0 / 1 by StoreItem
public enum StoreItemState {
	AVAILABLE,
	BOUGHT
}
