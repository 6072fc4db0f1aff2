/*
 * Shows one friend's name and loads their picture from a local file into the portrait texture.
 * ConfigureID fills the label and finds the portrait child, so it must run before SetupProfilePic,
 * whose coroutine writes into that portrait. The load reads the file through WWW and, on success,
 * gives the portrait its own material carrying the loaded texture.
 */
using UnityEngine;
using System.Collections;

public class FriendItem : MonoBehaviour {

    private UITexture portrait;

    private string picturePath = string.Empty;

    private string playerID;

    private string displayName;

    private bool loadingPic;

    public void ConfigureID(string _id, string playerName)
    {
        loadingPic = false;
        playerID = _id;
        displayName = playerName;
        transform.Find("Label").gameObject.GetComponent<UILabel>().text = displayName;
        portrait = transform.Find("portrait_bg").gameObject.GetComponent<UITexture>();
    }

    public string GetPlayerID()
    {
        return playerID;
    }

    public void SetupProfilePic ( string _path )
    {
        picturePath = "file://" + _path;
        // The object is switched on first because a coroutine cannot be started on an inactive
        // GameObject.
        if ((!gameObject.activeInHierarchy) || (!gameObject.activeSelf))
        {
            gameObject.SetActive(true);
        }
        // Only ConfigureID clears loadingPic, so later calls just replace picturePath without
        // starting another load.
        if (!loadingPic)
        {
            StartCoroutine ( "LoadImgIntoPortrait" );
        }

    }

    IEnumerator LoadImgIntoPortrait()
    {
        loadingPic = true;
        Debug.Log ( "LOADING PICTURE INTO TEXTURE" );
        // start a download of the given URL
        WWW conn =  new WWW ( picturePath );
        yield return conn;
        Texture2D mTex = conn.texture;
        // when the download is complete, load the
        // downloaded data into the texture

        // assign texture
        if (conn.error == null) {
            if (mTex != null)
            {
                Debug.Log ( "APPPLYING PICTURE  - 1" );
                Material mMat;
                // The material is either created fresh or copied, so setting mainTexture changes
                // only this portrait and not a material that other widgets share.
                if ( portrait.material == null)
                {
                    mMat = new Material ( Shader.Find ( "Unlit/Transparent Colored" ));
                } else {
                    mMat = new Material ( portrait.material );
                }
                portrait.material = mMat;
                mMat.mainTexture = mTex;
            }
        }
        // Error
        else {
            Debug.Log ( "Error loading texture: " + conn.error  );
        }
        conn.Dispose();
    }
}
