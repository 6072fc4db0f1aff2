/*
 * Drives the store scene's panel switching and its shared popups. Start caches the GameSettings
 * component found by tag, sets the audio and clears a pending retry flag. Each Load*Store method
 * maps to one StorePanels value and goes through LoadStore, whose coroutine opens the chosen panel
 * before closing the current activeStore and then records the new panel as activeStore. The cash
 * store, cash popup, loading popup and system popup are toggled directly by public methods.
 * ShowSystemPopup picks its text from gameSettings.language.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreGUIController : MonoBehaviour
{
    private StoreManager store;
    private GameSettings gameSettings;

    public GameObject[] stores;
    public GameObject activeStore;
    public GameObject cashStore;
    public GameObject cashPopUp;
    public GameObject loadingPopup;
    public GameObject systemPopup;
    public UILabel systemTitleLabel;
    public UILabel systemDescriptionLabel;

    #region build-in
    void Start()
    {
        // Both lookups expect an object tagged GameSettings with a child named "[Store]". If
        // either is missing, Find returns null and the chained GetComponent calls throw.
        gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
        store = GameObject.FindWithTag("GameSettings").transform.Find("[Store]").gameObject.GetComponent<StoreManager>();
        AudioManager.PlayMusic(0);
        AudioManager.StopFoley(25);
        // Clears the retry flag only if it was set when the scene started.
        if(gameSettings.WillRetry())
        {
            gameSettings.SetRetryState(false);
        }
    }
    #endregion

    #region general methods

    void LoadStore(StorePanels storeToLoad)
    {
        StartCoroutine(LoadingSequence(storeToLoad));
    }

    /// <summary>
    /// Opens and sets up the new panel first, waits one short delay, then tells the previous panel
    /// to close. Because of the int cast, the stores array must be ordered so each StorePanels
    /// value is the index of its panel.
    /// </summary>
    IEnumerator LoadingSequence(StorePanels panel)
    {
        stores[(int)panel].SetActive(true);
        stores[(int)panel].SendMessage("SetupPanel", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(.01f);
        // activeStore must already be assigned in the inspector before the first switch, since it
        // receives ClosePanel here.
        activeStore.SendMessage("ClosePanel", SendMessageOptions.DontRequireReceiver);
        activeStore = stores[(int)panel];
    }
    #endregion

    #region store specific methods

    void LoadSpStore()
    {
        LoadStore(StorePanels.SPECIALPOWER);
    }

    void LoadVanityStore()
    {
        LoadStore(StorePanels.VANITY);
    }

    void LoadCompanionStore()
    {
        LoadStore(StorePanels.COMPANIONS);
    }

    void LoadMainStore()
    {
        LoadStore(StorePanels.MAIN);
    }

    void LoadUtilsStore()
    {
        LoadStore(StorePanels.UTILITIES);
    }
    void LoadSingleUseStore()
    {
        LoadStore(StorePanels.SINGLEUSE);
    }

    // the store scene's back button
    void BackToGame()
    {
        gameSettings.LoadNewLevel(Levels.Game);
    }
    public void LoadCashStore()
    {
        cashStore.SetActive(true);
        cashStore.SendMessage("SetupPanel", SendMessageOptions.DontRequireReceiver);
    }

    public void OpenCashPopUp()
    {
        cashPopUp.SetActive(true);
    }

    public void SwitchLoadingPopup(bool show)
    {
        if(show)
        {
            loadingPopup.SetActive(true);
        }
        else
        {
            loadingPopup.SetActive(false);
        }
    }

    /// <summary>
    /// Passing true shows the failure text and false shows the success text. Language 1 selects the
    /// Portuguese strings; any other value selects English.
    /// </summary>
    public void ShowSystemPopup(bool error)
    {
        systemPopup.SetActive(true);

        if(error)
        {
            if(gameSettings.language == 1)
            {
                systemTitleLabel.text = "Erro";
                systemDescriptionLabel.text = "Houve um erro. Tente novamente.";
            }
            else
            {
                systemTitleLabel.text = "Error";
                systemDescriptionLabel.text = "There was an error. Please try again.";
            }
            
        }
        else
        {
            if (gameSettings.language == 1)
            {
                systemTitleLabel.text = "Sucesso";
                systemDescriptionLabel.text = "Operação realizada com sucesso";
            }
            else
            {
                systemTitleLabel.text = "Success";
                systemDescriptionLabel.text = "Operation sucessful";
            }
        }
    }

    public void HideSystemPopup()
    {
        systemPopup.SetActive(false);
    }
    #endregion
}
