/*
 * Contract for playing an audio file named by the caller.
 */
namespace CalraNex
{
    public interface IAudio
    {
        void PlayAudioFile(string fileName);
    }
}
