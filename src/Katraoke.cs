/*
 * Shows one word from karaokeList and listens for it through the keyword recogniser. On an exact
 * match while listening, it scores a point, flashes the text and swaps in a random word.
 * _isListening blocks further matches until the swap finishes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Windows.Speech;

public class Katraoke : MonoBehaviour {
    private int iMiao = 0;
    public List<string> karaokeList = new List<string>() { "Miao", "Miu", "Miao", "Mii", "Miammiao", "Miao", "Miaubau",
        "Mirimii", "Maramao", "Miao", "Miumu", "Mao", "Maomao", "Maomaomao", "Miantastico", "Miaoraviglioso"
    };
    public MiaoRecognition miaomiaoRecognition;

    public TextMeshPro miaoText;
    private bool _isListening;

    private Vector3 _startingTextScale;

	private void Start()
	{
        // Duplicates are removed only for the recogniser. The list itself keeps them, so repeated
        // words come up more often.
        var miaoStringList = karaokeList.Distinct().ToArray();
		miaomiaoRecognition.InitMiaoKeywordRecognition(miaoStringList);
		// Subscribing must follow InitMiaoKeywordRecognition, because that call creates the
		// recogniser.
		miaomiaoRecognition.miaoRecognizer.OnPhraseRecognized += Furrtastico;
        _startingTextScale = miaoText.transform.localScale;

        miaoText.text = karaokeList[iMiao];

        ZampettaIlTestoDentro();

        _isListening = true;
    }

    void ZampettaIlTestoDentro()
    {
        miaoText.transform.localScale = Vector3.one * 0.2f;
        miaoText.enabled = true;
        miaoText.color = Color.white;
        miaoText.transform.DOScale(_startingTextScale, 0.666f).SetEase(Ease.InOutQuad);
    }

    void ZampettaIlTestoFuori()
    {
        // Saves the current scale so the next grow-in returns to it.
        _startingTextScale = miaoText.transform.localScale;
        miaoText.transform.DOScale(Vector3.one * 0.2f, 0.32f).SetEase(Ease.InOutQuad).
        OnComplete(() => {
            miaoText.enabled = false;
        });
    }


    private void Update()
    {

	}

    public void Furrtastico(PhraseRecognizedEventArgs args) {
        // The comparison is exact and case-sensitive against the shown word.
        if(args.text == karaokeList[iMiao] && _isListening) {
            SceneManager.Instance.Furrtastico();
            StartCoroutine(MiaoSuccess_Coroutine());
        }
    }

    IEnumerator MiaoSuccess_Coroutine() {
        _isListening = false;

        if(GameManager.Instance) {
            GameManager.Instance.AddScore(1);
        }

        AudioManager.Play(AudioManager.instance.sfx_dissenso);

        miaoText.DOColor(Color.green, 0.1f).OnComplete(() => {
            miaoText.DOColor(Color.white, 0.1f)
            .OnComplete(() => {
                miaoText.DOColor(Color.green, 0.1f);
            });
        });
        miaoText.transform.DOPunchScale(Vector3.one * 0.1f, 0.4F, 10);

        // Waits out the punch and then the 0.32 s shrink, so the word is hidden before it changes.
        yield return new WaitForSeconds(0.4f);

        ZampettaIlTestoFuori();

        yield return new WaitForSeconds(0.333f);

        iMiao++;
        // Random.Range with ints excludes the upper bound, so any index can come up, including the
        // current one.
        iMiao = Random.Range(0, karaokeList.Count);
        miaoText.text = karaokeList[iMiao];
        ZampettaIlTestoDentro();

        _isListening = true;       
    }

    public void StopKatraoke()
    {
        _isListening = false;
        miaomiaoRecognition.miaoRecognizer.OnPhraseRecognized -= Furrtastico;
        StopAllCoroutines();
    }
}
