/*
 * Contract for file-based text retrieval and file checks, with selected text delivered through the
 * TextSelected event.
 */
using System;

namespace CalraNex
{
    public interface IPhoto
    {
        event EventHandler<TextEventArgs> TextSelected;
        string ShouldTakeText(string nomeArquivo);
        bool FileExists(string arquivo);
        string RetornaCaminhoArquivos();
        void RetornaCaminhoPicker();
    }
}
