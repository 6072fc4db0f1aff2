// What a mission's reward is paid in
public enum RewardType {
	/// <summary>
	/// COINS is 0, the default of an unset RewardType field.
	/// </summary>
	COINS,
	RUBIES
}
