// Stand-in for the phone's native classes that DependencyService hands to Page1: sound, speech,
// the share sheet, the file picker, the settings store and file storage. Storage is real, in files
// of the phone's data folder; sound, speech and sharing are printed.
using System;
using System.IO;

namespace CalraNex.StandIn
{
    /// <summary>
    /// Prints the name of each sound instead of playing it.
    /// </summary>
    public class Audio : IAudio
    {
        readonly Phone phone;

        public Audio(Phone phone) => this.phone = phone;

        public void PlayAudioFile(string fileName) => phone.Output.WriteLine("sound: " + fileName);
    }

    /// <summary>
    /// Prints what would be spoken; the screen's "say TEXT" command stands in for the microphone
    /// and raises SpeechToText with TEXT, as the recognizer does after CaptureSpeech.
    /// </summary>
    public class Speech : ISpeech
    {
        readonly Phone phone;

        public Speech(Phone phone) => this.phone = phone;

        public event EventHandler<SpeechEventArgs> SpeechToText;

        public void CaptureSpeech() { }

        public void Falar(string texto) => phone.Output.WriteLine("speech: " + texto);

        public void Hear(string texto) => SpeechToText?.Invoke(this, new SpeechEventArgs { Texto = texto });
    }

    /// <summary>
    /// The share sheet: the text is written to share.txt in the data folder, whose path is printed
    /// so that it can be picked on another phone.
    /// </summary>
    public class ShareSheet : IShare
    {
        readonly Phone phone;

        public ShareSheet(Phone phone) => this.phone = phone;

        public void Share(string texto)
        {
            string caminho = Path.GetFullPath(Path.Combine(phone.DataFolder, "share.txt"));
            File.WriteAllText(caminho, texto);
            phone.Output.WriteLine("share: " + caminho);
        }
    }

    /// <summary>
    /// The file picker asks for a path on the input and, once the tap that opened it is over,
    /// raises TextSelected with that file's text; the other members work on the data folder.
    /// </summary>
    public class Photo : IPhoto
    {
        readonly Phone phone;

        public Photo(Phone phone) => this.phone = phone;

        public event EventHandler<TextEventArgs> TextSelected;

        public string ShouldTakeText(string nomeArquivo) => File.ReadAllText(Path.Combine(phone.DataFolder, nomeArquivo));

        public bool FileExists(string arquivo) => File.Exists(Path.Combine(phone.DataFolder, arquivo));

        public string RetornaCaminhoArquivos() => phone.DataFolder;

        public void RetornaCaminhoPicker()
        {
            phone.Output.WriteLine("pick a file (path):");
            string caminho = phone.Input.ReadLine();
            if (caminho == null)
            {
                return;
            }
            string texto = File.ReadAllText(caminho.Trim());
            phone.Later(() => TextSelected?.Invoke(this, new TextEventArgs { Texto = texto }));
        }
    }

    /// <summary>
    /// The settings store: one file per key in the data folder's "settings" folder; a key saved as
    /// null has no file and reads back as null.
    /// </summary>
    public class PlatformPreferences : IPlatformPreferences
    {
        readonly string pasta;

        public PlatformPreferences(Phone phone)
        {
            pasta = Path.Combine(phone.DataFolder, "settings");
            Directory.CreateDirectory(pasta);
        }

        public string GetSettings(string setting)
        {
            string arquivo = Path.Combine(pasta, setting);
            return File.Exists(arquivo) ? File.ReadAllText(arquivo) : null;
        }

        public void SaveSettings(string setting, string valor)
        {
            string arquivo = Path.Combine(pasta, setting);
            if (valor == null)
            {
                File.Delete(arquivo);
            }
            else
            {
                File.WriteAllText(arquivo, valor);
            }
        }
    }

    /// <summary>
    /// File storage in the data folder.
    /// </summary>
    public class SaveLoad : ISaveLoad
    {
        readonly Phone phone;

        public SaveLoad(Phone phone) => this.phone = phone;

        public void SaveText(string filename, string text) => File.WriteAllText(Path.Combine(phone.DataFolder, filename), text);

        public string LoadText(string filename) => File.ReadAllText(Path.Combine(phone.DataFolder, filename));
    }
}
