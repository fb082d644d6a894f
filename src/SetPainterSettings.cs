/*
 * Forwards a colour by SendMessage to SetBrushColor on this object's components; Awake sets I.
 */
using UnityEngine;

public class SetPainterSettings : MonoBehaviour {

    public static SetPainterSettings I;

    void Awake()
    {
        I = this;
    }

    public void SetColor(Color color)
    {
        SendMessage("SetBrushColor", color);
    }
}
