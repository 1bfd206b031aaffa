// Stand-in for Windows speech recognition and the microphone: the host "hears" a phrase, and each
// started recogniser whose keywords hold it reports the keyword.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Windows.Speech
{
    public enum ConfidenceLevel { High, Rejected }

    public struct PhraseRecognizedEventArgs
    {
        public string text;
        public ConfidenceLevel confidence;
        public DateTime phraseStartTime;
        public TimeSpan phraseDuration;
    }

    public class KeywordRecognizer : IDisposable
    {
        static List<KeywordRecognizer> undisposed = new List<KeywordRecognizer>();
        string[] keywords;
        bool running;

        public event Action<PhraseRecognizedEventArgs> OnPhraseRecognized;

        // Every phrase is heard with High confidence, which passes any minimum.
        public KeywordRecognizer(string[] keywords, ConfidenceLevel minimumConfidence)
        {
            this.keywords = keywords;
            undisposed.Add(this);
        }

        public void Start() => running = true;
        public void Stop() => running = false;
        public void Dispose() => undisposed.Remove(this);

        // A typed phrase has no length, so the duration is zero.
        public static void Hear(string phrase)
        {
            foreach(var r in undisposed.ToArray().Where(r => r.running && undisposed.Contains(r)))
            {
                var keyword = r.keywords.FirstOrDefault(k => string.Equals(k, phrase, StringComparison.OrdinalIgnoreCase));
                if(keyword != null)
                    r.OnPhraseRecognized?.Invoke(new PhraseRecognizedEventArgs { text = keyword, confidence = ConfidenceLevel.High, phraseStartTime = DateTime.Now });
            }
        }
    }
}
