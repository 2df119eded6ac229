/*
 * Turns a script file into a ConfigNode tree in two passes. Tokenize splits the text into keys,
 * values, quoted strings and the single characters =, { and }. ReadBlock then walks that token
 * list through a shared position, recursing at each { and returning at its }. Read starts the walk
 * at position 0 with a root named after the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using FilterEditor;

namespace App
{
    /// <summary>
    /// Parses a file of the game's script format into a ConfigNode tree: `key = value`,
    /// `key = { ... }`, quoted strings, `#` comments to the end of the line, blocks of bare values.
    /// </summary>
    internal static class ConfigReader
    {
        /// <summary>Reads a file; the returned root holds its top-level entries.</summary>
        internal static ConfigNode Read(string path)
        {
            ConfigNode root = new ConfigNode(Path.GetFileName(path));
            List<string> tokens = Tokenize(File.ReadAllText(path, Encoding.Default));
            int position = 0;
            ReadBlock(root, tokens, ref position);
            return root;
        }

        /// <summary>
        /// Each pass takes one token, and a token followed by = becomes a keyed node. `a = b` gives
        /// node a with Value b, and `a = { ... }` gives node a whose children the recursive call
        /// reads.
        /// </summary>
        static void ReadBlock(ConfigNode parent, List<string> tokens, ref int position)
        {
            // All bare tokens of one block join one MultiValue node, even when keyed entries come
            // between them: `{ 1 2 3 }` gives a single node with Value "1 2 3".
            ConfigNode bare = null;
            while (position < tokens.Count)
            {
                string token = tokens[position++];
                if (token == "}")
                    return;
                if (position < tokens.Count && tokens[position] == "=")
                {
                    position++;
                    ConfigNode node = new ConfigNode(token);
                    parent.addEl(node);
                    if (position < tokens.Count && tokens[position] == "{")
                    {
                        position++;
                        ReadBlock(node, tokens, ref position);
                    }
                    else if (position < tokens.Count)
                        node.Value = tokens[position++];
                }
                else if (token == "{")
                {
                    // A block without a key, e.g. one entry of a list of blocks.
                    ConfigNode node = new ConfigNode("");
                    parent.addEl(node);
                    ReadBlock(node, tokens, ref position);
                }
                else if (bare == null)
                {
                    bare = new ConfigNode(ConfigNode.MultiValue, token);
                    parent.addEl(bare);
                }
                else
                    bare.Value += " " + token;
            }
        }

        static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                    i++;
                else if (c == '#')
                {
                    while (i < text.Length && text[i] != '\n')
                        i++;
                }
                else if (c == '=' || c == '{' || c == '}')
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else
                {
                    int start = i;
                    if (c == '"')
                    {
                        // A quoted token runs to the next quote and keeps both quotes; without a
                        // closing quote it takes the rest of the text.
                        i = text.IndexOf('"', i + 1);
                        i = i < 0 ? text.Length : i + 1;
                    }
                    else
                    {
                        // An unquoted token also ends at =, {, }, # or a quote, so `a=b` splits
                        // into three tokens.
                        while (i < text.Length && !char.IsWhiteSpace(text[i]) && "={}#\"".IndexOf(text[i]) < 0)
                            i++;
                    }
                    tokens.Add(text.Substring(start, i - start));
                }
            }
            return tokens;
        }
    }
}
