// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System.IO;
using System.Linq;
using System.Text;

namespace XNALib
{
    public static class IO2
    {
        // Characters Windows forbids in file names, on top of those the running system forbids, so
        // a profile saved on one system can be copied to another.
        private static readonly char[] InvalidChars =
            Path.GetInvalidFileNameChars().Union("<>:\"/\\|?*".ToCharArray()).ToArray();

        /// <summary>
        /// Turns a name into a file name: every forbidden character becomes '_', e.g. "a/b?" gives
        /// "a_b_".
        /// </summary>
        public static string MakeSafeFilename(string name)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in name.Trim())
                sb.Append(InvalidChars.Contains(c) || char.IsControl(c) ? '_' : c);
            return sb.ToString();
        }
    }
}
