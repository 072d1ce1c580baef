/*
 * Contract for handing a piece of text to a platform share action.
 */
namespace CalraNex
{
    public interface IShare
    {
        void Share(string texto);
    }
}
