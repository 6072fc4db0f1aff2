using UnityEngine;
using Xunit;

// One short test a job of JOBS.md, through the game's own code as the example joins it.
public class JobTests : GameTest
{
	[Fact]
	public void Boot_ShowsTipThenMainMenuWithStoreBadgeAndSound ()
	{
		PlayerPrefs.SetFloat ("Money", 1000);
		Host.Start ();
		Host.Run (8.5f);
		Assert.Equal (1, Application.loadedLevel);
		Assert.NotEqual ("", Text ("UI Root/TipTitle"));
		Host.Run (3);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Contains ("LOAD 1", log);
		Assert.True (int.Parse (Text ("GUI/MainMenu/StoreBadge/Label")) > 0);
		Assert.True (GameObject.Find ("GUI/MainMenu/Sound").GetComponent<UICheckbox> ().isChecked);
		NoErrors ();
	}
}
