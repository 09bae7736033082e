// Stand-in for the outside ODX 2.2.0 object model, which can't be had here: a plain tree of
// elements that the caller builds, no ODX parser. Only the members that the project calls, and
// what building the tree needs.
using System.Collections.Generic;

namespace Vector.ODXToolset.ODX220Model
{
    /// <summary>
    /// The ODX tags of the categories and layers
    /// </summary>
    public enum VOdxTagEnum
    {
        ODX_BASEVARIANT,
        ODX_ECUVARIANT,
        ODX_ECUSHAREDDATA,
        ODX_PROTOCOL,
        ODX_MEMORY,
        ODX_DIAGLAYERCONTAINER,
        ODX_FIRE,
        ODX_FLASH
    }

    /// <summary>
    /// The file an element was read from
    /// </summary>
    public class VOdxFileInfo
    {
        /// <summary>
        /// The file's path
        /// </summary>
        public string FileName { get; set; }
    }

    /// <summary>
    /// An element of the ODX tree; it knows its parent and its short name.
    /// </summary>
    public class VOdxElement
    {
        private readonly string mShortName;

        /// <summary>
        /// Creates an element and hangs it under its parent, if any.
        /// </summary>
        public VOdxElement(string shortName, VOdxElement parent = null)
        {
            mShortName = shortName;
            Parent = parent;
            if (parent != null)
            {
                parent.Children.Add(this);
            }
        }

        /// <summary>
        /// The parent element, null for the root
        /// </summary>
        public VOdxElement Parent { get; private set; }

        internal List<VOdxElement> Children { get; } = new List<VOdxElement>();

        /// <summary>
        /// The file the element was read from, or null
        /// </summary>
        public VOdxFileInfo OdxFileInfo { get; set; }

        /// <summary>
        /// Climbs to the top of the tree.
        /// </summary>
        public VOdxElement GetRootElement()
        {
            VOdxElement element = this;
            while (element.Parent != null)
            {
                element = element.Parent;
            }
            return element;
        }

        /// <summary>
        /// The element's short name
        /// </summary>
        public string GetShortName()
        {
            return mShortName;
        }
    }

    /// <summary>
    /// An ODX category, e.g. a DIAG-LAYER-CONTAINER
    /// </summary>
    public class VOdxCategory : VOdxElement
    {
        public VOdxCategory(string shortName, VOdxElement parent = null) : base(shortName, parent)
        {
        }
    }

    /// <summary>
    /// An ECU-CONFIG category (variant coding)
    /// </summary>
    public class VEcuConfig : VOdxCategory
    {
        public VEcuConfig(string shortName, VOdxElement parent = null) : base(shortName, parent)
        {
        }
    }
}
