// Stand-in for the Spine runtime's Spine.ExposedList<T> (not its code): a plain list src/ enumerates.
using System.Collections.Generic;

namespace Spine
{
    public class ExposedList<T>
    {
        readonly List<T> items = new List<T>();

        public void Add(T item) { items.Add(item); }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
    }
}
