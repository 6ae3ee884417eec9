/*
 * Holds the photo paths and two description texts read from one glyph XML element; all three are
 * set only by the constructor.
 */
namespace JKTG
{
	using System.Collections.Generic;
	using Microsoft.Xna.Framework;
	using XNALib;
using System.Xml.Linq;
	using Microsoft.Xna.Framework.Graphics;

	public class GlyphData
	{
		public List<string> Photos
		{
			get { return m_Photos; }
			private set { m_Photos = value; }
		}
		public string DescriptionLeft
		{
			get { return m_DescriptionLeft; }
			private set { m_DescriptionLeft = value; }
		}
		public string DescriptionRight
		{
			get { return m_DescriptionRight; }
			private set { m_DescriptionRight = value; }
		}
		#region Fields
		private List<string> m_Photos = new List<string>();
		private string m_DescriptionLeft, m_DescriptionRight;
		#endregion

		public GlyphData(XElement glyphNode)
		{
			// An element with no child elements leaves Photos empty and both descriptions null.
			if (glyphNode.HasElements)
			{
				// Each Photo child's text is prefixed in document order, so "ka.png" becomes
				// "Data/Photos/ka.png".
				foreach (XElement photoNode in glyphNode.Elements("Photo"))
					Photos.Add(string.Format("{0}{1}", "Data/Photos/", photoNode.Value));
				XElement descriptionNode;
				// A missing Desc1 or Desc2 element leaves that description null.
				if ((descriptionNode = glyphNode.Element("Desc1")) != null)
					DescriptionLeft = descriptionNode.Value;
				if ((descriptionNode = glyphNode.Element("Desc2")) != null)
					DescriptionRight = descriptionNode.Value;
			}
		}

		public void Update(GameTime gameTime)
		{

		}
		public void Draw()
		{

		}
	}
}
