// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.Xml.Linq;

namespace XNALib
{
    public static class XmlExtensions
    {
        /// <summary>The first child element with this name; throws when there is none.</summary>
        public static XElement SelectChildElement(this XElement parent, string name)
        {
            XElement child = parent.Element(name);
            if (child == null)
                throw new Exception(string.Format("Element <{0}> has no child element <{1}>.", parent.Name, name));
            return child;
        }
    }
}
