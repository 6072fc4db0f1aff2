// Ship models of PlayerAnimation.shitakeModels, in array order
public enum Shitakes {
	NormalShitake = 0,
	FlameShitake,
	BounceShitake,
	RockShitake,
	IronShitake
}
