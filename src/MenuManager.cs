/*
 * Runs the main menu. Hovering flickers the candles at random and plays one of three sounds.
 * Starting plays a short candle and pentacle sequence and then loads the Tutorial scene, while the
 * other buttons load Credits or quit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public SpriteRenderer pentacle;
    private Color _startColor;

    public Candle[] candles;
    public GameObject buttonsContainer;
    private bool _starting;

    void Start()
    {
        // The pentacle's colour is saved and then blacked out, and StartCR restores it.
        _startColor = pentacle.material.GetColor("_PentaColor");
        pentacle.material.SetColor("_PentaColor", Color.black);
    }

    public void OnStart()
    {
        // Later presses are ignored, so the sequence and the scene load run once.
        if(_starting) return;
        _starting = true;
        StartCoroutine(StartCR());
    }

    public IEnumerator StartCR()
    {
        AudioManager.Play(AudioManager.instance.sfx_assenso);
        yield return new WaitForSeconds(0.4f);
        buttonsContainer.SetActive(false);
        foreach(var x in candles) { x.TurnOff(); }
        pentacle.material.SetColor("_PentaColor", Color.black);
        yield return new WaitForSeconds(1f);
        foreach(var x in candles) { x.TurnOn(); }
        pentacle.material.SetColor("_PentaColor", _startColor);
           yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Tutorial");
    }

    public void OnHover()
    {
        foreach(var x in candles) {
            if(Random.value > 0.5f) x.TurnOn();
            else x.TurnOff();
        }

        // Random.Range with ints returns 0, 1 or 2, so each sound has an equal chance.
        int soundIndex = Random.Range(0, 3);
        if (soundIndex == 0)
            AudioManager.Play(AudioManager.instance.sfx_melanconico);
        else if (soundIndex == 1)
            AudioManager.Play(AudioManager.instance.sfx_indifferente);
        else
            AudioManager.Play(AudioManager.instance.sfx_FRRR);
    }

    public void OnCredits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void OnQuit()
    {
        Application.Quit();
    }
}
