using System;
using System.Collections.Generic;

namespace FilterEditor
{
    /// <summary>
    /// One entry of the game's script format: `Code = Value`, or `Code = { ... }` with children in
    /// file order. Values are kept verbatim, quotes included. A block of bare values
    /// (`{ 1 2 3 }`) is one child MULTIVALUE whose value is the text "1 2 3".
    /// </summary>
    public class ConfigNode : IDisposable
    {
        public const string MultiValue = "MULTIVALUE";

        public string Code;
        public string Value;
        public ConfigNode Parent;
        public List<ConfigNode> setElements = new List<ConfigNode>();

        public ConfigNode(string code) : this(code, "")
        {
        }

        public ConfigNode(string code, string value)
        {
            Code = code;
            Value = value;
        }

        /// <summary>The topmost ancestor: the file's root node.</summary>
        public ConfigNode Root => Parent == null ? this : Parent.Root;

        /// <summary>The first child with this key, or null.</summary>
        public ConfigNode GetChild(string code) => setElements.Find(child => child.Code == code);

        public List<ConfigNode> getAllFields(string code) => setElements.FindAll(child => child.Code == code);

        /// <summary>The index of the first child with this key, or -1.</summary>
        public int getFieldIndex(string code) => setElements.FindIndex(child => child.Code == code);

        /// <summary>The values of all children with this key, in order.</summary>
        public List<string> GetValues(string code) => getAllFields(code).ConvertAll(child => child.Value);

        /// <summary>Appends a node, taking it from its former parent.</summary>
        public void addEl(ConfigNode child)
        {
            child.detach();
            child.Parent = this;
            setElements.Add(child);
        }

        public void addEl(List<ConfigNode> children) => children.ForEach(addEl);

        /// <summary>Moves this node to the end of another parent's children.</summary>
        public void MoveTo(ConfigNode newParent) => newParent.addEl(this);

        /// <summary>Removes this node from its parent.</summary>
        public void detach()
        {
            Parent?.setElements.Remove(this);
            Parent = null;
        }

        /// <summary>
        /// Written as `Code = { ... }` over several lines; otherwise one line: `Code = Value`, or the
        /// bare values of a MULTIVALUE.
        /// </summary>
        public bool IsBlock => Code != MultiValue && (setElements.Count > 0 || Value.Length == 0);

        /// <summary>The number of lines SaveWriter writes for this node's children.</summary>
        public int CountLines()
        {
            int lines = 0;
            foreach (ConfigNode child in setElements)
                lines += child.IsBlock ? child.CountLines() + 3 : 1;
            return lines;
        }

        public void Dispose()
        {
            foreach (ConfigNode child in setElements)
            {
                child.Parent = null;
                child.Dispose();
            }
            setElements.Clear();
        }

        public override string ToString() => Code + " = " + Value;
    }
}
