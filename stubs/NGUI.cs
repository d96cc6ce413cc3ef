// Stand-in for the NGUI widgets that the game's scripts use, not NGUI: global namespace, as NGUI's
// own classes are, and only the members called. Nothing is drawn.
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text;
}

public class UISlider : MonoBehaviour {
    public float sliderValue;
}

public class UIAnchor : MonoBehaviour { }

public class UICamera : MonoBehaviour {
    // The UICamera whose Camera draws the layer, else null.
    public static UICamera FindCameraForLayer(int layer) {
        return Engine.objects.Select(g => g.GetComponent<UICamera>())
            .FirstOrDefault(c => c != null && (c.GetComponent<Camera>().cullingMask & 1 << layer) != 0);
    }
}

public static class NGUITools {
    // The object with its children.
    public static void SetActive(GameObject go, bool state) {
        go.SetActive(state);
        foreach (Transform child in go.transform.children) SetActive(child.gameObject, state);
    }
}
