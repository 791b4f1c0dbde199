/*
 * Narrows AdeptElementCollection to one element type T, with GetElement forwarding to GetItem.
 */
namespace Torbevex.DLL
{
    public class TypedAdeptElementCollection<T> : AdeptElementCollection where T : TorbeVexElementWrapper
    {
        public bool GetElement(int nIndex, T element) { return GetItem(nIndex, element); }
    }
}
