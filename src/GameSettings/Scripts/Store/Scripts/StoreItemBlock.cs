/*
 * Shows blockObj when the StoreItem found under the GameSettings object's "[Store]" child at
 * blockItemPath is BOUGHT, and hides it otherwise. StoreItemManager.Setup triggers it through
 * SendMessage on the same GameObject.
 */
using UnityEngine;

public class StoreItemBlock : MonoBehaviour
{
    public string blockItemPath;
    private StoreItem blockItem;
    public GameObject blockObj;

    #region my methods
    public void CheckForBlock()
	{
        Debug.Log("CHECKING FOR BLOCK");
        blockItem = GameObject.FindWithTag("GameSettings").transform.Find("[Store]" + blockItemPath).GetComponent<StoreItem>();
        if (blockItem.state == StoreItemState.BOUGHT)
        {
            blockObj.SetActive(true);
        }
        else
        {
            blockObj.SetActive(false);
        }
    }
    #endregion
}
