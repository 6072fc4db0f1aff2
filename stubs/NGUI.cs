// Stands in for NGUI (the UI plug-in): our own small replacement with only the widget members the
// scripts use. As NGUI's UICamera does, a click is the message "OnClick" sent to the widget's object.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public Color color = Color.white;

    // NGUI's alpha: the color's alpha
    public float alpha
    {
        get { return color.a; }
    }
}

public class UITexture : MonoBehaviour
{
    public Material material;
}

public class UICheckbox : MonoBehaviour
{
    public bool isChecked;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    // A click toggles it and tells the event receiver the new state.
    void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        isChecked = !isChecked;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, isChecked, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    // A click sends functionName to the target (or to this object) with this button's GameObject.
    void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
        {
            GameObject receiver = target != null ? target : gameObject;
            receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
