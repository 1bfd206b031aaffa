/*
 * Fades a candle's flame sprite and light in or out over one second. isOn keeps a call from
 * restarting a fade that is already heading the same way.
 */
using DG.Tweening;
using UnityEngine;

public class Candle : MonoBehaviour
{
    public SpriteRenderer flameSprite;
    public Light flameLight;

    /// <summary>
    /// Starts false, so a TurnOff before any TurnOn does nothing.
    /// </summary>
    bool isOn;

    [ContextMenu("ON")]
    public void TurnOn()
    {
        if(isOn) return;
        isOn = true;
        flameSprite.DOColor(Color.white, 1.0f);
        flameLight.DOIntensity(2.0f, 1.0f);
    }

    [ContextMenu("OFF")]
    public void TurnOff()
    {
        if(!isOn) return;
        isOn = false;
        flameSprite.DOColor(Color.black, 1.0f);
        flameLight.DOIntensity(0.0f, 1.0f);
    }

    public void SetTurnOn(bool isOn)
    {
        if(isOn) TurnOn();
        else TurnOff();
    }
}
