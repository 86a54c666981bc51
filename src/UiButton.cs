/*
 * Fires a configurable event when pressed and can tint its text while selected, restoring the
 * colour it read at start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class UiButton : MonoBehaviour
{
    public bool ChangeColorIfSelect;
    public Color ColorChange;
    public UnityEvent Activate;
    public bool ButtonSelect;
    public Text UiText;
    Color NormalCoolor;

    void Start()
    {
        if (UiText) NormalCoolor = UiText.color;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ButtonPress()
    {
        Activate.Invoke();
    }
    public void ChangeColor(bool Change)
    {
        // UiText is only touched when this flag is set, so the flag needs a Text assigned for
        // Start to capture its normal colour.
        if (ChangeColorIfSelect)
        {
            if (Change) UiText.color = ColorChange;
            else UiText.color = NormalCoolor;
        }
    }
}
