/*
 * Tracks a coin-count mission on its MissionConfig. Each "coins" message counts one, writes
 * "collected/necessary" progress capped at the target, completes the mission once reached and
 * stores the count. SetProgress reloads the count from the config; ResetMission sets it to zero.
 * With necessaryCoins 5 and collected 7, the text is "5/5".
 */
using UnityEngine;

[RequireComponent (typeof(MissionConfig))]
public class CollectCoinMission : MonoBehaviour {

	private MissionConfig config;
	
	public int necessaryCoins;
	public int collected;
	
	private string type = "coins";

	void Start () {
		
		config = GetComponent<MissionConfig>();
		
		if(collected < necessaryCoins)
		{
			config.progress = collected.ToString() + "/" + necessaryCoins.ToString();
		}
		else
		{
			config.progress = necessaryCoins.ToString() + "/" + necessaryCoins.ToString();
		}
	}

	void IncrementMission(string missionID)
	{	
		if(missionID == type)
		{
			collected++;
			
			if(collected < necessaryCoins)
			{
				config.progress = collected.ToString() + "/" + necessaryCoins.ToString();
			}
			else
			{
				config.progress = necessaryCoins.ToString() + "/" + necessaryCoins.ToString();
			}
			
			// Runs on every increment at or past the target, not just the first.
			if(collected >= necessaryCoins)
			{
				config.CompleteMission();
			}
			
			// Stops updating once past the target, so missionProgress stays at necessaryCoins.
			if(collected <= necessaryCoins)
			{
				config.missionProgress = collected;
			}
		}
	}
	
	void SetProgress()
	{
		// May be called before Start, so the config is fetched here if needed.
		if(config == null)
		{
			config = GetComponent<MissionConfig>();
		}
		
		collected = config.missionProgress;
		
		if(collected < necessaryCoins)
		{
			config.progress = collected.ToString() + "/" + necessaryCoins.ToString();
		}
		else
		{
			config.progress = necessaryCoins.ToString() + "/" + necessaryCoins.ToString();
		}
	}
	
	void ResetMission()
	{
		collected = 0;
		
		if(config == null)
		{
			config = GetComponent<MissionConfig>();
		}
		
		if(collected < necessaryCoins)
		{
			config.progress = collected.ToString() + "/" + necessaryCoins.ToString();
		}
		else
		{
			config.progress = necessaryCoins.ToString() + "/" + necessaryCoins.ToString();
		}
	}
}
