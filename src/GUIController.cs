/*
 * Switches between menu panels held in guiPanels, indexed by GUIPanels enum values, and shows or
 * hides a separate missions popup. The stats panel and the popup each get a Setup message after
 * being shown. Sound toggling is passed on to AudioManager.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

    public GameObject[] guiPanels;
    public GameObject missionsPopup;

    public void LoadGUI(GUIPanels panel)
    {
        int panelID = (int)panel;
        for(int i = 0; i < guiPanels.Length; i++)
        {
            // Only a panel that was off is turned on and sent Activate, so selecting the already
            // visible panel does not rerun its Activate. Every other panel is switched off.
            if ((i == panelID) && (!guiPanels[i].activeSelf))
            {
                guiPanels[i].SetActive(true);
                guiPanels[i].SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
            }
            else if (i != panelID)
            {
                guiPanels[i].SetActive(false);
            }
        }
    }

    public void GoBackToMenu()
    {
        LoadGUI(GUIPanels.MAIN);
    }

    public void ShowCredits()
    {
        LoadGUI(GUIPanels.CREDITS);
    }

    public void ShowStats()
    {
        LoadGUI(GUIPanels.STATS);
        guiPanels[(int)GUIPanels.STATS].SendMessage("Setup");
    }

    public void ShowMissionsPopup()
    {
        missionsPopup.SetActive(true);
        missionsPopup.SendMessage("Setup");
    }

    public void HideMissionsPopup()
    {
        missionsPopup.SetActive(false);
    }

    void SwitchSound(bool on)
    {
        Debug.Log("SWITCH SOUND: " + on );
        AudioManager.SwitchSound(on);
    }

    public void invokePopUp()
    {
    }

    public void dismissPopUp()
    {
    }
}
