using System;

namespace CalraNex
{
    /// <summary>
    /// Carries the text that the platform speech recognizer heard.
    /// </summary>
    public class SpeechEventArgs : EventArgs
    {
        public string Texto { get; set; }
    }
}
