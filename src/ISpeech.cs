/*
 * Speech contract: CaptureSpeech results arrive through the SpeechToText event, and Falar takes
 * text.
 */
using System;

namespace CalraNex
{
    public interface ISpeech
    {
        event EventHandler<SpeechEventArgs> SpeechToText;
        void CaptureSpeech();
        void Falar(string texto);
    }
}
