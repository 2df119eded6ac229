using System.IO;
using System.Text;
using FilterEditor;

namespace App
{
    /// <summary>Reports how many lines have been written so far.</summary>
    public delegate void ProgressCallback(int value);

    /// <summary>Writes a ConfigNode tree back in the game's script format.</summary>
    internal static class SaveWriter
    {
        /// <summary>
        /// Writes the root's children to path, one entry a line, and calls progress with the
        /// number of lines written every `step` lines (ConfigNode.CountLines gives the total).
        /// </summary>
        internal static void Write(string path, ConfigNode root, ProgressCallback progress, int step)
        {
            int lines = 0;
            // The system's text encoding, without a byte-order mark, which the game does not read.
            Encoding encoding = Encoding.Default.CodePage == Encoding.UTF8.CodePage ? new UTF8Encoding(false) : Encoding.Default;
            using (StreamWriter writer = new StreamWriter(path, false, encoding))
            {
                WriteChildren(writer, root, 0, progress, step, ref lines);
            }
            progress?.Invoke(lines);
        }

        static void WriteChildren(StreamWriter writer, ConfigNode node, int depth, ProgressCallback progress, int step, ref int lines)
        {
            string indent = new string('\t', depth);
            foreach (ConfigNode child in node.setElements)
            {
                if (child.Code == ConfigNode.MultiValue)
                    writer.WriteLine(indent + child.Value.Trim());
                else if (!child.IsBlock)
                    writer.WriteLine(indent + child.Code + "=" + child.Value);
                else
                {
                    writer.WriteLine(indent + child.Code + "=");
                    writer.WriteLine(indent + "{");
                    lines += 2;
                    WriteChildren(writer, child, depth + 1, progress, step, ref lines);
                    writer.WriteLine(indent + "}");
                }
                if (++lines % step == 0)
                    progress?.Invoke(lines);
            }
        }
    }
}
