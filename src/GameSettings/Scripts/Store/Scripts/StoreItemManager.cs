/*
 * Fills in one store entry's UI from a StoreItem found under the GameSettings object's "[Store]"
 * child at storeItemPath. Setup runs on Start and can be called again. It first lets a
 * StoreItemBlock on the same GameObject refresh, then sets the title and description by language
 * index. It then picks which purchase, equip, upgrade and status widgets show, based on the item's
 * state, price, flags and quantity. Purchase and equip buttons get their UIButtonMessage target
 * set to the StoreItem's GameObject, so clicks go to that item. The remaining methods relay
 * update, cash-popup, system-popup and loading messages to relativeStoreController.
 */
using UnityEngine;

public class StoreItemManager : MonoBehaviour
{
    private GameSettings gameSettings;
    public GameObject relativeStoreController;
    public string storeItemPath;
    private StoreItem storeItem;

    public GameObject tpPurchaseButton;
    public GameObject rubyPurchaseButton;
    public GameObject moneyPurchaseBUtton;
    public GameObject equipButton;
    public GameObject upgradeButton;
    public GameObject maxedSprite;
    public GameObject equippedSprite;
    public GameObject[] upgradeTiles;
    public GameObject purchasedSprite;

    /// <summary>
    /// A GameObject carrying a UILabel. It is shown for stackable items below the cap and for any
    /// item whose quantity is above zero.
    /// </summary>
    public GameObject QuantityLabel;

    UILabel titleLabel;
    UILabel descriptionLabel;

    #region build-in
    void Start()
    {
        Setup();
    }
    #endregion
    #region my methods
    public void Setup()
	{
        // Cached on the first call, so repeated Setup calls skip the tag lookup.
        if(gameSettings == null)
        {
            gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
        }

        // Sent before the item lookup so that a StoreItemBlock on this object refreshes its
        // overlay every time Setup runs.
        gameObject.SendMessage("CheckForBlock", SendMessageOptions.DontRequireReceiver);

        storeItem = GameObject.FindWithTag("GameSettings").transform.Find("[Store]" + storeItemPath).GetComponent<StoreItem>();

        // Hidden first so a re-run of Setup does not leave a stale count; the quantity checks
        // below turn it back on.
        if (QuantityLabel != null)
        {
            QuantityLabel.SetActive(false);
        }

        // Expects direct children named Title and Description that carry UILabels. The title and
        // description arrays are indexed by the language number, so each needs an entry for every
        // language value in use.
        titleLabel = transform.Find("Title").GetComponent<UILabel>();
        descriptionLabel = transform.Find("Description").GetComponent<UILabel>();

        titleLabel.text = storeItem.title[gameSettings.language];
        descriptionLabel.text = storeItem.description[gameSettings.language];

        // For an AVAILABLE item, every owned-state widget is cleared first, then the purchase
        // buttons are shown.
        if (storeItem.state == StoreItemState.AVAILABLE)
        {
            if(upgradeButton != null)
            {
                upgradeButton.SetActive(false);
            }
            if (equipButton != null)
            {
                equipButton.SetActive(false);
            }
            if(maxedSprite != null)
            {
                maxedSprite.SetActive(false);
            }

            if(equippedSprite != null)
            {
                equippedSprite.SetActive(false);
            }
            if (purchasedSprite != null)
            {
                purchasedSprite.SetActive(false);
            }

            // A real-money price above zero shows only the money button. Otherwise the ruby and TP
            // buttons both show, each with its own price text.
            if (storeItem.RLMoneyPrice > 0)
            {
                ConfigurePurchaseButton(moneyPurchaseBUtton, true, false);

                if (tpPurchaseButton != null)
                {
                    tpPurchaseButton.SetActive(false);
                }
                if (rubyPurchaseButton != null)
                {
                    rubyPurchaseButton.SetActive(false);
                }
            }
            else
            {
                ConfigurePurchaseButton(rubyPurchaseButton, false, true);
                ConfigurePurchaseButton(tpPurchaseButton, false, false);
                if (moneyPurchaseBUtton != null)
                {
                    moneyPurchaseBUtton.SetActive(false);
                }
            }
            // Stackable items cap at 99. At quantity 99, every purchase button is hidden and
            // maxedSprite is shown. At quantity 5, the label reads "Owned: 5", or the Portuguese
            // text when language is 1.
            if (storeItem.canHaveMultiple)
            {
                if (storeItem.quantity >= 99)
                {
                    if (tpPurchaseButton != null)
                    {
                        tpPurchaseButton.SetActive(false);
                    }
                    if (rubyPurchaseButton != null)
                    {
                        rubyPurchaseButton.SetActive(false);
                    }
                    if (moneyPurchaseBUtton != null)
                    {
                        moneyPurchaseBUtton.SetActive(false);
                    }
                    maxedSprite.SetActive(true);
                }
                else
                {
                    QuantityLabel.SetActive(true);

                    if(gameSettings.language == 1)
                    {
                        QuantityLabel.GetComponent<UILabel>().text = "Quantidade: " + storeItem.quantity.ToString();
                    }
                    else
                    {
                        QuantityLabel.GetComponent<UILabel>().text = "Owned: " + storeItem.quantity.ToString();
                    }
                    
                }
            }
        }
        else if (storeItem.state == StoreItemState.BOUGHT)
        {
            // For a BOUGHT item, all purchase buttons are hidden. What shows instead depends on
            // the equippable, level and stackable flags.
            if (tpPurchaseButton != null)
            {
                tpPurchaseButton.SetActive(false);
            }
            if (rubyPurchaseButton != null)
            {
                rubyPurchaseButton.SetActive(false);
            }
            if (moneyPurchaseBUtton != null)
            {
                moneyPurchaseBUtton.SetActive(false);
            }
            if (storeItem.isEquippable)
            {
                // An equipped item shows equippedSprite. Otherwise the equip button shows, aimed
                // at the StoreItem so a click reaches it.
                if (storeItem.equiped)
                {
                    equipButton.SetActive(false);
                    equippedSprite.SetActive(true);
                }
                else
                {
                    equipButton.SetActive(true);
                    equippedSprite.SetActive(false);
                    equipButton.GetComponent<UIButtonMessage>().target = storeItem.gameObject;
                } 
            }

            if (storeItem.hasLevel)
            {
                // Upgrade stays offered until currentLevel reaches maxLevels. For example, level 2
                // of 3 shows upgradeButton, and level 3 of 3 shows maxedSprite instead.
                if (storeItem.currentLevel < storeItem.maxLevels)
                {
                    maxedSprite.SetActive(false);
                    upgradeButton.SetActive(true);
                }
                else
                {
                    upgradeButton.SetActive(false);
                    maxedSprite.SetActive(true);
                }
            }

            // A bought item with none of the three flags gets only purchasedSprite as its marker.
            if (!storeItem.hasLevel && !storeItem.isEquippable && !storeItem.canHaveMultiple)
            {
                purchasedSprite.SetActive(true);
            }
            
        }

        // This check runs in every state, so any item with quantity above zero shows its count. It
        // rewrites the same text the stackable branch may already have set.
        if (storeItem.quantity > 0)
        {
            QuantityLabel.SetActive(true);

            if (gameSettings.language == 1)
            {
                QuantityLabel.GetComponent<UILabel>().text = "Quantidade: " + storeItem.quantity.ToString();
            }
            else
            {
                QuantityLabel.GetComponent<UILabel>().text = "Owned: " + storeItem.quantity.ToString();
            }
        }


        // Tile i is checked when i is less than currentLevel. With currentLevel 2 and five tiles,
        // tiles 0 and 1 are checked and tiles 2 to 4 unchecked. Items without levels hide all
        // tiles.
        if (storeItem.hasLevel)
        {
            for (int i = 0; i < upgradeTiles.Length; i++) 
            {
                upgradeTiles[i].SetActive(true);
				if(i < storeItem.currentLevel)
                {
                    upgradeTiles[i].GetComponent<UICheckbox>().isChecked = true;
                }
                else
                {
                    upgradeTiles[i].GetComponent<UICheckbox>().isChecked = false;
                }
			}
		}
        else if(upgradeTiles.Length > 0)
        {
            for (int i = 0; i < upgradeTiles.Length; i++)
            {
                upgradeTiles[i].SetActive(false);
            }
        }
	}

    /// <summary>
    /// rl takes priority over ruby, and with both false the TP cost is shown. Each button needs a
    /// PriceLabel child and a UIButtonMessage, whose target becomes the StoreItem so the click
    /// reaches it.
    /// </summary>
    void ConfigurePurchaseButton(GameObject button,bool rl, bool ruby)
	{
        button.SetActive(true);
		UILabel _priceLabel = button.transform.Find ("PriceLabel").gameObject.GetComponent<UILabel> ();
        button.GetComponent<UIButtonMessage>().target = storeItem.gameObject;

		if (rl) {
			_priceLabel.text = storeItem.GetRlCost();	
		} else if (ruby) {
			_priceLabel.text = storeItem.GetRubyCost();
		} else {
			_priceLabel.text = storeItem.GetTPCost();
		}
	}

    void UpdateStore()
    {
        Debug.Log("UPDATE STORE");
        // UpdateCashStore is sent with DontRequireReceiver, but UpdateItems is not, so Unity logs
        // an error if the controller has no UpdateItems method.
        relativeStoreController.SendMessage("UpdateCashStore", SendMessageOptions.DontRequireReceiver);
        relativeStoreController.SendMessage("UpdateItems");
	}

	void RequestStore()
	{
        // Sent without DontRequireReceiver, so the controller must have a RequestCashPopUp method.
        relativeStoreController.SendMessage("RequestCashPopUp");
	}

    public void SystemPop(bool error)
    {
        // The bool is passed through unchanged as the SendMessage argument, and a receiver is
        // required.
        relativeStoreController.SendMessage("SystemPop", error);
    }

    public void SwitchLoadingPop(bool show)
    {
        relativeStoreController.SendMessage("SwitchLoadingPop", show);
    }
    #endregion
}
