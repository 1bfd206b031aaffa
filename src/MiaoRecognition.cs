/*
 * Wraps a Windows speech KeywordRecognizer. InitMiaoKeywordRecognition builds it for the given
 * keywords and starts it. Each recognised phrase is logged with its confidence, start time and
 * duration, and disabling the component stops and disposes it.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Windows.Speech;

public class MiaoRecognition : MonoBehaviour
{
	[SerializeField]
	public string[] miaoKeywords;

	public KeywordRecognizer miaoRecognizer;

    void Start()
    {
    }

	public void InitMiaoKeywordRecognition(string[] miaogolii) {
		miaoKeywords = miaogolii;
		// ConfidenceLevel.Rejected is the lowest threshold, so even low-confidence matches are
		// raised.
		miaoRecognizer = new KeywordRecognizer(miaoKeywords, ConfidenceLevel.Rejected);

		miaoRecognizer.OnPhraseRecognized += OnMiaoRecognized;
		miaoRecognizer.Start();
	}

	private void OnMiaoRecognized(PhraseRecognizedEventArgs args) {
		StringBuilder miaoBuilder = new StringBuilder();
		miaoBuilder.AppendFormat("{0} ({1}){2}", args.text, args.confidence, System.Environment.NewLine);
		miaoBuilder.AppendFormat("\tTimestamp: {0}{1}", args.phraseStartTime, System.Environment.NewLine);
		miaoBuilder.AppendFormat("\tDuration: {0} seconds{1}", args.phraseDuration.TotalSeconds, System.Environment.NewLine);
		Debug.Log(miaoBuilder.ToString());
	}

	/// <summary>
	/// Both need InitMiaoKeywordRecognition to have run, since the recogniser is created there.
	/// </summary>
	public void StartMiaocording() {
		miaoRecognizer.Start();
	}

	public void StopMiaocording() {
		miaoRecognizer.Stop();	
	}

	void OnDisable() {
		if(miaoRecognizer != null)
		{
			miaoRecognizer.Stop();
			miaoRecognizer.Dispose();
		}
	}

}
