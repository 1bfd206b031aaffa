/*
 * Keeps the score, clamped to ±666, with either bound ending the game. Each change is shown
 * through sounds, the point text, candles lit in proportion, an ok or error prefab and a coloured
 * emission flash on a sprite. Winning calls Spawn on the cathulu and losing calls it on the sloth,
 * and both stop the karaoke. Update goes to Menu on Escape and reloads Game on a key press once
 * three seconds have passed after the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameManager : MonoBehaviour {
    public static GameManager Instance => instance;
    private static GameManager instance;
    [NonSerialized, HideInInspector]
    public int score = 0;
    [NonSerialized, HideInInspector]
    public bool isGameOver;

    public List<Candle> candles;

    /// <summary>
    /// Paramiter: new score
    /// </summary>
    public Action<int> onScoreChange;

    public TextMeshPro pointText;
    public Cathulu cathulu;
    public Sloth sloth;

    public Renderer bertoSprite;
    private Color _baseEmissionColor;

    public Katraoke katraoke;

    public GameObject okPrefab;
    public GameObject errorPrefab;

    private void Awake() {
        instance = this;
        // The starting emission colour is saved so FxCR can fade back to it.
        _baseEmissionColor = bertoSprite.material.GetColor("_EmissionColor");
    }

    public void AddScore(int delta) {
        score += delta;
        Fx(delta);

        if(score >= 666) {
            score = 666;
            EndGame(true);
        }
        if(score <= -666) {
            score = -666;
            EndGame(false);
        }

        // A delta of zero counts as a loss here: it plays the remove sound and spawns errorPrefab.
        if(delta > 0) {
            AudioManager.Play(AudioManager.instance.sfx_addPts);
            AudioManager.Play(AudioManager.instance.sfx_assenso);
        } else {
            AudioManager.Play(AudioManager.instance.sfx_removePts);
        }

        onScoreChange?.Invoke(score);

        pointText.color = score >= 0 ? Color.black : Color.red;
       
        if(score >= 555) pointText.color = Color.green;

        pointText.text = score.ToString();
        pointText.transform.DOPunchScale(Vector3.one * 0.16f, 0.4f, 10).OnComplete(() =>
     {
         pointText.transform.localScale = Vector3.one * 0.80201f;
     });

        Debug.Log("SCORE: " + score);

        // Lights candles in proportion to the score. With 5 candles each step is 666/5 = 133.2, so
        // 300 lights floor(2.25) = 2 and 666 lights all 5. A negative score gives a negative count
        // and leaves every candle off.
        int numberOn = Mathf.FloorToInt(score / (666 / (float)candles.Count));

        for(int i = 0; i < candles.Count; i++) {
            candles[i].SetTurnOn(i < numberOn);
        }
        if(delta > 0) {
            Instantiate(okPrefab);
        } else {
            Instantiate(errorPrefab);
        }
    }

    public void OnObjectAbsorbed(SceneObject sceneObject) {
        if(isGameOver) return;
        AddScore(sceneObject.score);
    }

    /// <summary>
    /// Setting isGameOver stops OnObjectAbsorbed from scoring and ObjectSpawnManager from spawning,
    /// and it makes orbiting bodies explode outward.
    /// </summary>
    private void EndGame(bool result) {
        isGameOver = true;
        if(result) {
            cathulu.Spawn();
            AudioManager.Play(AudioManager.instance.sfx_evocationComplete);
            AudioManager.Play(AudioManager.instance.sfx_dioBestia);

        } else {
            sloth.Spawn();
            AudioManager.Play(AudioManager.instance.sfx_dissenso);
            AudioManager.Play(AudioManager.instance.sfx_dioBestia);
            AudioManager.Play(AudioManager.instance.sfx_arrabbiato);
        }

        katraoke.StopKatraoke();
    }
    public void Fx(float delta) {
        // Cancels any flash still running so the newest one drives the emission. This stops every
        // coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(FxCR(delta));
    }
    public IEnumerator FxCR(float delta) {
        var c = delta < 0 ? Color.red : Color.green;
        // k rises at 2 per second and then falls back, so a flash lasts about a second and peaks
        // at ten times red or green.
        float k = 0.0f;
        Color target = c * 10;
        while(k < 1f) {
            Color emissionColor = Color.Lerp(_baseEmissionColor, target, k);
            bertoSprite.material.SetColor("_EmissionColor", emissionColor);
            k += Time.deltaTime * 2;
            yield return new WaitForEndOfFrame();
        }
        while(k > 0f) {
            Color emissionColor = Color.Lerp(_baseEmissionColor, target, k);
            bertoSprite.material.SetColor("_EmissionColor", emissionColor);
            k -= Time.deltaTime * 2;
            yield return new WaitForEndOfFrame();
        }
        // The last loop pass used a k just above zero, so the saved colour is written exactly
        // here.
        bertoSprite.material.SetColor("_EmissionColor", _baseEmissionColor);
        yield break;
    }

    float _gameOverTime = 0;
	public void Update()
	{
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
            return;
        }

		if(isGameOver)
        {
            // Only presses made more than three seconds after the end reload the Game scene.
            _gameOverTime += Time.deltaTime;

            if(Input.anyKeyDown
            && _gameOverTime > 3)
            {
                SceneManager.LoadScene("Game");
            }
        }
	}
}
