using System;

namespace CalraNex
{
    /// <summary>
    /// Carries the text that the platform picker read from the chosen file.
    /// </summary>
    public class TextEventArgs : EventArgs
    {
        public string Texto { get; set; }
    }
}
