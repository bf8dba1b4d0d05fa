// Stand-in for NGUI's UIInput, UIAnchor and UICamera: they keep the values set on them.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
    public string savedAs;
}

public class UIAnchor : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
    // The key of the click being delivered; whoever delivers a click (the start) sets it first.
    public static KeyCode currentKey = KeyCode.None;
}
