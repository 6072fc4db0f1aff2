// Power-ups of PowerupsManager.powerUps and PowerupItems.powerups, in array order
public enum PowerUpType {
	ExtraLife,
	Shield,
	IronSkin,
	Magnetic,
	LemonAid,
	FullMultiplier,
	GhostShell,
	FatShot
}
