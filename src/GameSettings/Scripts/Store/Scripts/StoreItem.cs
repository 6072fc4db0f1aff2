/*
 * Represents one purchasable entry in the game store, stored on a GameObject whose name is the
 * prefix of its PlayerPrefs keys. Buy is the entry point. It checks whether the item can still be
 * purchased, then either spends in-game currency through StoreManager or starts a Google Play
 * in-app purchase. The result of that purchase arrives later through static GoogleIABManager
 * events. The button passed to Buy is kept so those callbacks can send popup and refresh messages
 * up its hierarchy, while SaveInfo and LoadInfo persist the bought, equipped, quantity and level
 * fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreItem : MonoBehaviour
{
    /// <summary>
    /// Source of the player's coin and ruby balances; Buy, CanBeBought and the purchase callbacks
    /// read or change them only through this reference.
    /// </summary>
    public StoreManager storeManager;

    public string[] title;
    public string[] description;
    /// <summary>
    /// Buy indexes both price arrays by currentLevel. The cost getters and CanBeBought use
    /// currentLevel only for leveled items and index 0 otherwise.
    /// </summary>
    public float[] TPPrices;
    public float[] RubyPrices;
    public bool canHaveMultiple;
    public int quantity;
    /// <summary>
    /// A value above zero makes this a real-money product. Buy then goes through Google Play with
    /// productID, and CanBeBought returns false.
    /// </summary>
    public float RLMoneyPrice;
    public string productID;


    public bool isEquippable;
    public bool equiped;

    public bool hasLevel;
    public int currentLevel;
    public int maxLevels;

    public StoreItemState state;
    /// <summary>
    /// Set at the start of Buy and used by the purchase callbacks, so those callbacks rely on Buy
    /// having run first on this item.
    /// </summary>
    private GameObject buttonObj;

    #region general methods
    /// <summary>
    /// Keys are built from the GameObject name, so two items with the same name share saved data.
    /// State is written as 0 for AVAILABLE and 1 for BOUGHT; any other state leaves the key
    /// untouched, and the optional keys are written only when their feature flag is set.
    /// </summary>
    private void SaveInfo()
    {
        if (state == StoreItemState.AVAILABLE)
        {
            PlayerPrefs.SetInt(gameObject.name + "_STATE", 0);
        }
        else if (state == StoreItemState.BOUGHT)
        {
            PlayerPrefs.SetInt(gameObject.name + "_STATE", 1);
        }

        if (isEquippable)
        {
            if (equiped)
            {
                PlayerPrefs.SetInt(gameObject.name + "_EQUIP_STATE", 1);
            }
            else
            {
                PlayerPrefs.SetInt(gameObject.name + "_EQUIP_STATE", 0);
            }
        }

        if (canHaveMultiple)
        {
            PlayerPrefs.SetInt(gameObject.name + "_QUANTITY", quantity);
        }

        if (hasLevel)
        {
            PlayerPrefs.SetInt(gameObject.name + "_LEVEL", currentLevel);
        }
    }

    private void LoadInfo()
    {
        Debug.Log("LOAD 4");
        // With no saved key the default is the current state's integer value, so the state changes
        // only if that value, or the saved one, is 0 or 1.
        if (PlayerPrefs.GetInt(gameObject.name + "_STATE", (int)state) == 0)
        {
            state = StoreItemState.AVAILABLE;
        }
        else if (PlayerPrefs.GetInt(gameObject.name + "_STATE", (int)state) == 1)
        {
            state = StoreItemState.BOUGHT;
        }

        if (isEquippable)
        {
            // When nothing has been saved, the default mirrors the in-memory flag, so an unsaved
            // item keeps its configured equip state.
            int _defaultEquipState = 0;
            if (equiped)
            {
                _defaultEquipState = 1;
            }
            if (PlayerPrefs.GetInt(gameObject.name + "_EQUIP_STATE", _defaultEquipState) == 0)
            {
                equiped = false;
            }
            else if (PlayerPrefs.GetInt(gameObject.name + "_EQUIP_STATE", _defaultEquipState) == 1)
            {
                equiped = true;
            }

        }

        if (canHaveMultiple)
        {
            quantity = PlayerPrefs.GetInt(gameObject.name + "_QUANTITY", quantity);
        }

        if (hasLevel)
        {
            currentLevel = PlayerPrefs.GetInt(gameObject.name + "_LEVEL", currentLevel);
        }
    }
    #endregion

    #region gia listener

    /// <summary>
    /// These are static events, so each subscribed item receives every purchase result. Buy
    /// subscribes just before starting a real-money purchase, and both result handlers unsubscribe.
    /// </summary>
    void AddEventListeners()
    {
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
    }

    void RemoveEventListeners()
    {
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
    }

    /// <summary>
    /// Completes a real-money purchase started by Buy. It hides the loading and system popups, then
    /// branches on the returned product ID. A product ID matching no case only closes the popups
    /// and unsubscribes.
    /// </summary>
    void purchaseSucceededEvent(GooglePurchase transaction)
    {
        AudioManager.PlayFoley(0);
        Debug.Log("Transaction: " + transaction.productId);
        buttonObj.SendMessageUpwards("SwitchLoadingPop", false, SendMessageOptions.DontRequireReceiver);
        buttonObj.SendMessageUpwards("SystemPop", false, SendMessageOptions.DontRequireReceiver);
        switch (transaction.productId)
        {
            // The vanity item is equipped and marked bought, and the store is told to redraw.
            case "vanity_goldeneye":
                EquipItem();
                state = StoreItemState.BOUGHT;
                buttonObj.SendMessageUpwards("UpdateStore", SendMessageOptions.DontRequireReceiver);

                PlaynomicsPlugin.PlaynomicsInternal.instance.transaction(1, PlaynomicsPlugin.TransactionType.BuyItem, new PlaynomicsPlugin.TransactionCurrency[] { PlaynomicsPlugin.TransactionCurrency.createReal(RLMoneyPrice, PlaynomicsPlugin.CurrencyType.USD) }, "vanity_goldeneye", 1, null);
                break;

            // Each currency pack credits a fixed amount, for example 2500 coins here and 7000
            // rubies for ruby_1499. It then asks Google Play to consume the purchase so the
            // product can be bought again. The consume handlers either refresh the store or hide
            // the loading popup.
            case "coin_099":
                storeManager.IncreaseMoney(2500f);
                GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
                GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
                GoogleIAB.consumeProduct(transaction.productId);

                // Reports to Playnomics a conversion of RLMoneyPrice in USD into the virtual
                // amount just credited.
                PlaynomicsPlugin.PlaynomicsInternal.instance.transaction(1, PlaynomicsPlugin.TransactionType.CurrencyConvert, new PlaynomicsPlugin.TransactionCurrency[] { PlaynomicsPlugin.TransactionCurrency.createReal(RLMoneyPrice, PlaynomicsPlugin.CurrencyType.USD), PlaynomicsPlugin.TransactionCurrency.createVirtual(2500, "Coins") }, null, null, null);
                break;

            case "coin_299":
                storeManager.IncreaseMoney(9000f);
                GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
                GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
                GoogleIAB.consumeProduct(transaction.productId);

                PlaynomicsPlugin.PlaynomicsInternal.instance.transaction(2, PlaynomicsPlugin.TransactionType.CurrencyConvert, new PlaynomicsPlugin.TransactionCurrency[] { PlaynomicsPlugin.TransactionCurrency.createReal(RLMoneyPrice, PlaynomicsPlugin.CurrencyType.USD), PlaynomicsPlugin.TransactionCurrency.createVirtual(9000, "Coins") }, null, null, null);
                break;

            case "coin_499":
                storeManager.IncreaseMoney(16500);
                GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
                GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
                GoogleIAB.consumeProduct(transaction.productId);

                PlaynomicsPlugin.PlaynomicsInternal.instance.transaction(3, PlaynomicsPlugin.TransactionType.CurrencyConvert, new PlaynomicsPlugin.TransactionCurrency[] { PlaynomicsPlugin.TransactionCurrency.createReal(RLMoneyPrice, PlaynomicsPlugin.CurrencyType.USD), PlaynomicsPlugin.TransactionCurrency.createVirtual(16500, "Coins") }, null, null, null);
                break;

            case "coins_999":
                storeManager.IncreaseMoney(35000f);
                GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
                GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
                GoogleIAB.consumeProduct(transaction.productId);

                PlaynomicsPlugin.PlaynomicsInternal.instance.transaction(4, PlaynomicsPlugin.TransactionType.CurrencyConvert, new PlaynomicsPlugin.TransactionCurrency[] { PlaynomicsPlugin.TransactionCurrency.createReal(RLMoneyPrice, PlaynomicsPlugin.CurrencyType.USD), PlaynomicsPlugin.TransactionCurrency.createVirtual(35000, "Coins") }, null, null, null);
                break;

            case "ruby_199":
                storeManager.IncreaseRuby(400f);
                GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
                GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
                GoogleIAB.consumeProduct(transaction.productId);

                PlaynomicsPlugin.PlaynomicsInternal.instance.transaction(11, PlaynomicsPlugin.TransactionType.CurrencyConvert, new PlaynomicsPlugin.TransactionCurrency[] { PlaynomicsPlugin.TransactionCurrency.createReal(RLMoneyPrice, PlaynomicsPlugin.CurrencyType.USD), PlaynomicsPlugin.TransactionCurrency.createVirtual(400, "Rubies") }, null, null, null);
                break;

            case "ruby_399":
                storeManager.IncreaseRuby(960f);
                GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
                GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
                GoogleIAB.consumeProduct(transaction.productId);

                PlaynomicsPlugin.PlaynomicsInternal.instance.transaction(12, PlaynomicsPlugin.TransactionType.CurrencyConvert, new PlaynomicsPlugin.TransactionCurrency[] { PlaynomicsPlugin.TransactionCurrency.createReal(RLMoneyPrice, PlaynomicsPlugin.CurrencyType.USD), PlaynomicsPlugin.TransactionCurrency.createVirtual(960, "Rubies") }, null, null, null);
                break;

            case "ruby_599":
                storeManager.IncreaseRuby(1500f);
                GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
                GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
                GoogleIAB.consumeProduct(transaction.productId);

                PlaynomicsPlugin.PlaynomicsInternal.instance.transaction(13, PlaynomicsPlugin.TransactionType.CurrencyConvert, new PlaynomicsPlugin.TransactionCurrency[] { PlaynomicsPlugin.TransactionCurrency.createReal(RLMoneyPrice, PlaynomicsPlugin.CurrencyType.USD), PlaynomicsPlugin.TransactionCurrency.createVirtual(1500, "Rubies") }, null, null, null);
                break;

            case "ruby_1499":
                storeManager.IncreaseRuby(7000);
                GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
                GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
                GoogleIAB.consumeProduct(transaction.productId);

                PlaynomicsPlugin.PlaynomicsInternal.instance.transaction(15, PlaynomicsPlugin.TransactionType.CurrencyConvert, new PlaynomicsPlugin.TransactionCurrency[] { PlaynomicsPlugin.TransactionCurrency.createReal(RLMoneyPrice, PlaynomicsPlugin.CurrencyType.USD), PlaynomicsPlugin.TransactionCurrency.createVirtual(7000, "Rubies") }, null, null, null);
                break;
        }
        // Unsubscribing here keeps a later purchase started by another item from also being
        // handled by this one.
        RemoveEventListeners();
    }

    /// <summary>
    /// Redraws the store once Google Play confirms consumption, through the button saved by Buy.
    /// </summary>
    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {

        buttonObj.SendMessageUpwards("UpdateStore", SendMessageOptions.DontRequireReceiver);

    }

    /// <summary>
    /// On a consume error the currency has already been credited; this handler only logs the error
    /// and hides the loading popup.
    /// </summary>
    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log(error);
        buttonObj.SendMessageUpwards("SwitchLoadingPop", false, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// A failed purchase changes no item or balance; it unsubscribes and hides the loading popup
    /// that Buy opened.
    /// </summary>
    void purchaseFailedEvent(string error)
    {
        Debug.Log("ERROR: " + error);
        RemoveEventListeners();
        buttonObj.SendMessageUpwards("SwitchLoadingPop", false, SendMessageOptions.DontRequireReceiver);
    }
    #endregion



    #region store button specific methods
    /// <summary>
    /// Receives the pressed button. Its name decides between the ruby price and the coin price when
    /// the item is not a real-money product.
    /// </summary>
    private void Buy(GameObject button)
    {
        buttonObj = button;
        // Items that are no longer AVAILABLE can be bought again only when they are leveled and
        // below maxLevels. For example, at currentLevel 2 with maxLevels 3 the purchase proceeds,
        // while at 3 it returns.
        if (state != StoreItemState.AVAILABLE)
        {
            if (hasLevel)
            {
                if (currentLevel >= maxLevels)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }

        bool _isRL = false;

        // Real-money items stop here with the system popup when StoreManager rejects the payment
        // check.
        if (RLMoneyPrice > 0)
        {
            _isRL = true;
            if (!storeManager.CheckForPayment())
            {
                buttonObj.SendMessageUpwards("SystemPop", true, SendMessageOptions.DontRequireReceiver);
                return;
            }
        }

        bool _isRuby = false;

        // Compared by exact GameObject name; any other name falls through to the coin price.
        if (button.name == "Ruby_Btn")
        {
            _isRuby = true;
        }

        bool _pass = false;
        // The real-money path only starts the purchase. Because _pass stays false, the result is
        // applied later in purchaseSucceededEvent, and the code below runs only its else branch.
        if (_isRL)
        {
            Debug.Log("START Transaction: " + productID);
            buttonObj.SendMessageUpwards("SwitchLoadingPop", true, SendMessageOptions.DontRequireReceiver);
            AddEventListeners();
            GoogleIAB.purchaseProduct(productID);

            AudioManager.PlayFoley(2);
        }
        else if (_isRuby)
        {
            // BuyItem's boolean result decides whether the rewards below are granted; the second
            // argument selects rubies over coins.
            _pass = storeManager.BuyItem(RubyPrices[currentLevel], true);
        }
        else
        {
            _pass = storeManager.BuyItem(TPPrices[currentLevel], false);
        }

        if (_pass && !_isRL)
        {
            if (isEquippable)
            {
                EquipItem();
                SendMessageUpwards("CheckVanities", SendMessageOptions.DontRequireReceiver);
            }

            if (hasLevel)
            {
                // Leveled items advance one level per purchase and stop at maxLevels, so
                // currentLevel ranges from 0 to maxLevels.
                if (currentLevel < maxLevels)
                {
                    currentLevel += 1;
                }

            }

            // Stackable items stay AVAILABLE and gain quantity, while others become BOUGHT, which
            // makes the guard above reject further purchases unless the item is leveled.
            if (canHaveMultiple)
            {
                SendMessageUpwards("CheckSingleUse", SendMessageOptions.DontRequireReceiver);
                quantity += 1;
            }
            else
            {
                state = StoreItemState.BOUGHT;
            }
            AudioManager.PlayFoley(0);
            buttonObj.SendMessageUpwards("UpdateStore", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            AudioManager.PlayFoley(2);
            // A failed in-game purchase asks the surrounding UI to open the store; a pending
            // real-money purchase does not.
            if(!_isRL)
            {
                buttonObj.SendMessageUpwards("RequestStore", SendMessageOptions.DontRequireReceiver);
            }
        }

        // Runs on every path that reaches here, including pending real-money purchases and failed
        // ones, so the current fields are written back each time.
        SaveInfo();
    }

    /// <summary>
    /// Non-leveled items show the first price. Leveled items show the price for currentLevel, so
    /// this getter is never called when currentLevel equals the array length.
    /// </summary>
    public string GetTPCost()
    {
        if (!hasLevel)
        {
            return FormatNumber(TPPrices[0]);
        }
        return FormatNumber(TPPrices[currentLevel]);
    }

    public string GetRubyCost()
    {
        if (!hasLevel)
        {
            return FormatNumber(RubyPrices[0]);
        }
        else
        {
            return FormatNumber(RubyPrices[currentLevel]);
        }
    }

    /// <summary>
    /// Reports whether either currency covers the current price. It returns false for real-money
    /// items, for items with an empty price array and for BOUGHT items, whatever the balances.
    /// </summary>
    public bool CanBeBought()
    {
        if (RLMoneyPrice > 0f)
        {
            return false;
        }
        else
        {
            if(TPPrices.Length <= 0 || RubyPrices.Length <= 0)
            {
                return false;
            }
            if (state != StoreItemState.BOUGHT)
            {
                float _tpPrice = TPPrices[0];
                if (hasLevel)
                {
                    _tpPrice = TPPrices[currentLevel];
                }
                float _rubyPrice = RubyPrices[0];
                if (hasLevel)
                {
                    _rubyPrice = RubyPrices[currentLevel];
                }

                // Either currency is enough. For example, coin price 500 with 300 coins and ruby
                // price 10 with 12 rubies returns true.
                if (storeManager.currentMoney >= _tpPrice || storeManager.currentRuby >= _rubyPrice)
                {
                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Uses the float's default string form, so 0.99 becomes "$0.99".
    /// </summary>
    public string GetRlCost()
    {
        return "$" + RLMoneyPrice;
    }

    /// <summary>
    /// The broadcast reaches every item under the same parent, including this one, so the flag has
    /// to be set after it and not before.
    /// </summary>
    public void Equip(GameObject button)
    {
        transform.parent.gameObject.BroadcastMessage("UnEquip", SendMessageOptions.DontRequireReceiver);
        equiped = true;
        button.SendMessageUpwards("UpdateStore", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Same exclusive equip as Equip but without the redraw message, for callers that refresh the
    /// store themselves.
    /// </summary>
    public void EquipItem()
    {
        transform.parent.gameObject.BroadcastMessage("UnEquip", SendMessageOptions.DontRequireReceiver);
        equiped = true;
    }

    /// <summary>
    /// Target of the UnEquip broadcast; items that are not equipped are left as they are.
    /// </summary>
    public void UnEquip()
    {
        if (equiped)
        {
            equiped = false;
        }
    }

    /// <summary>
    /// Inserts a thousands separator into the default string form of the number. Strings shorter
    /// than three characters are returned unchanged.
    /// </summary>
    public string FormatNumber(float number)
    {
        string _digits = number.ToString();
        if (_digits.Length < 3)
        {
            return _digits;
        }

        // Comma for an English system language and a period for every other language.
        string _separator = ".";
        if (Application.systemLanguage == SystemLanguage.English)
        {
            _separator = ",";
        }

        List<string> _parts = new List<string>();
        int _groupCount = 0;
        // Walks the characters from the right and adds a separator after every third one, unless
        // the leftmost character has been reached. For example, 12345 builds 5,4,3,sep,2,1, and
        // 100 gets no separator because its third character is at index 0.
        for (int i = _digits.Length - 1; i >= 0; i--)
        {
            _parts.Add(_digits[i].ToString());
            if (_groupCount == 2 && i > 0)
            {
                _parts.Add(_separator);
                _groupCount = 0;
            }
            else
            {
                _groupCount += 1;
            }
        }
        // The pieces were collected right to left, so reversing restores reading order before
        // joining, for example "12,345".
        _parts.Reverse();

        return string.Join(string.Empty, _parts.ToArray());
    }
    #endregion
}
