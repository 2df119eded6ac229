/*
 * Static ID counters read from a config node. Load must run first, because NextId and
 * NextTheatreId write their incremented value back into the nodes that Load saved. This keeps the
 * config one step ahead of the last ID handed out. All parsing and formatting use the invariant
 * culture, so the results do not depend on the machine's locale.
 */
#region Using

using System;
using System.Globalization;

#endregion

namespace FilterEditor
{
    class IdCounters
    {
        static int nextId, nextTheatreId;
        static string idType;
        static ConfigNode idNode;
        static ConfigNode theatreNode;
        /// <summary>
        /// The private constructor means the class is used only through its static members.
        /// </summary>
        IdCounters() { }
        internal static void Load(ConfigNode node)
        {
            // The "id" child holds a "type" value and a nested "id" child. idNode is then moved
            // down to that nested child, which holds the counter.
            idNode = node.GetChild("id");
            idType = idNode.GetChild("type").Value;
            idNode = idNode.GetChild("id");
            // Throws if the stored text is not an integer.
            nextId = Int32.Parse(idNode.Value, CultureInfo.InvariantCulture);

            theatreNode = node.GetChild("theatre");
            nextTheatreId = Int32.Parse(theatreNode.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the current value and stores the next one. For example, a stored "12" returns
        /// "12" and leaves "13" in the node.
        /// </summary>
        internal static string NextId()
        {
            int id = nextId;
            nextId++;
            idNode.Value = nextId.ToString(CultureInfo.InvariantCulture);
            return id.ToString(CultureInfo.InvariantCulture);
        }


        internal static string DefaultId()
        {
            return "4713";
        }


        internal static string NextTheatreId()
        {
            int id = nextTheatreId;
            nextTheatreId++;
            theatreNode.Value = nextTheatreId.ToString(CultureInfo.InvariantCulture);
            return id.ToString(CultureInfo.InvariantCulture);
        }

        internal static string DefaultTheatreId()
        {
            return "45";
        }
    }
}
