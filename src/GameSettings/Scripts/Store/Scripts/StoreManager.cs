using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The player's wallet and the store items under [Store]
public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// Both balances are floats saved with PlayerPrefs.SetFloat, and every amount added or taken is
    /// a float too.
    /// </summary>
    public float currentMoney;
    public float currentRuby;

    public StoreItem[] specialPowers;
    public StoreItem[] vanities;
    public PowerupItems utilities;
    public SingleUseItems singleUseItems;
    public CompanionItems companionItems;

    #region general methods
    private void SaveInfo()
    {
        PlayerPrefs.SetFloat("Money", currentMoney);
        PlayerPrefs.SetFloat("Rubies", currentRuby);
    }

    private void LoadInfo()
    {
        // The current field value is the default, so a missing key keeps the value set on the
        // component.
        currentMoney = PlayerPrefs.GetFloat("Money", currentMoney);
        currentRuby = PlayerPrefs.GetFloat("Rubies", currentRuby);
    }
    #endregion

    #region money
    public void IncreaseMoney(float amount)
    {
        currentMoney += amount;
    }

    public void IncreaseRuby(float amount)
    {
        currentRuby += amount;
    }

    // takes the price in rubies or coins if there is enough
    public bool BuyItem(float price, bool ruby)
    {
        // Nothing is taken when the balance is short, so a false return leaves both balances as
        // they were. A price equal to the balance succeeds and leaves 0.
        if (ruby)
        {
            if (currentRuby < price)
            {
                return false;
            }
            currentRuby -= price;
        }
        else
        {
            if (currentMoney < price)
            {
                return false;
            }
            currentMoney -= price;
        }
        return true;
    }

    // real money goes through Google Play billing, which only the device player has
    public bool CheckForPayment()
    {
        return !Application.isEditor;
    }

    public string GetTechpoints()
    {
        return FormatNumber(currentMoney);
    }

    public string GetRubies()
    {
        return FormatNumber(currentRuby);
    }

    // digits grouped as StoreItem.FormatNumber does
    private string FormatNumber(float number)
    {
        // "#,0" prints whole units with grouping. For example, 1500 gives "1,500" on an English
        // system and "1.500" on any other.
        NumberFormatInfo format = new NumberFormatInfo();
        format.NumberGroupSeparator = ".";
        if (Application.systemLanguage == SystemLanguage.English)
        {
            format.NumberGroupSeparator = ",";
        }
        return number.ToString("#,0", format);
    }
    #endregion

    #region items
    // items the player can afford now (store badge)
    public int CheckForAvailablePurchases()
    {
        int count = 0;
        // GetComponentsInChildren without includeInactive counts only items on active objects.
        foreach (StoreItem item in GetComponentsInChildren<StoreItem>())
        {
            if (item.CanBeBought())
            {
                count++;
            }
        }
        return count;
    }

    public int CheckSingleUseItems()
    {
        return singleUseItems.GetSingleUseItems();
    }

    // 0: none, else vanity index + 1
    public int GetEquippedVanity()
    {
        // If more than one vanity is flagged, the first in array order wins.
        for (int i = 0; i < vanities.Length; i++)
        {
            if (vanities[i].equiped)
            {
                return i + 1;
            }
        }
        return 0;
    }

    // {SpecialPowerType, level index} of the equipped special power (Hadouken if none):
    // bought level 1 is index 0 of the powers' per-level arrays
    public List<int> GetEquippedPower()
    {
        // The loop stores an index into specialPowers, so that array must be ordered as
        // SpecialPowerType. If several powers are equipped, the last one wins.
        int power = (int)SpecialPowerType.Hadouken;
        for (int i = 0; i < specialPowers.Length; i++)
        {
            if (specialPowers[i].equiped)
            {
                power = i;
            }
        }

        List<int> equippedPower = new List<int>();
        equippedPower.Add(power);
        // Levels 0 (not bought) and 1 both give 0. Level 3 gives 2.
        equippedPower.Add(Mathf.Max(specialPowers[power].currentLevel - 1, 0));
        return equippedPower;
    }

    public List<int> GetUtilities()
    {
        return utilities.GetPowerups();
    }
    #endregion
}
