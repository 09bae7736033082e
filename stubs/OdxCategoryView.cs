// Stand-in for the outside ODX 2.2.0 tools, which can't be had here: the category view over the
// plain element tree of OdxModel.cs.
using System.Collections;
using System.Collections.Generic;
using Vector.ODXToolset.ODX220Model;

namespace Vector.ODXToolset.ODX220Tools
{
    /// <summary>
    /// The categories held under a root element, keyed by short name.
    /// </summary>
    public class VOdxCategoryView : IEnumerable<KeyValuePair<string, VOdxCategory>>
    {
        private readonly VOdxElement mRoot;

        public VOdxCategoryView(VOdxElement root)
        {
            mRoot = root;
        }

        public IEnumerator<KeyValuePair<string, VOdxCategory>> GetEnumerator()
        {
            var pending = new Stack<VOdxElement>();
            pending.Push(mRoot);
            while (pending.Count > 0)
            {
                VOdxElement element = pending.Pop();
                VOdxCategory category = element as VOdxCategory;
                if (category != null)
                {
                    yield return new KeyValuePair<string, VOdxCategory>(category.GetShortName(), category);
                }
                foreach (VOdxElement child in element.Children)
                {
                    pending.Push(child);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
