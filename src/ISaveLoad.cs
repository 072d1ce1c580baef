/*
 * Contract for saving and loading text under a file name.
 */
namespace CalraNex
{
    public interface ISaveLoad
    {
        void SaveText(string filename, string text);
        string LoadText(string filename);
       
    }
}
