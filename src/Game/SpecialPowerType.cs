// Special powers of the store and SpecialPowersManager.specialPowers, in array order
public enum SpecialPowerType {
	Hadouken,
	Laser,
	Shockwave
}
