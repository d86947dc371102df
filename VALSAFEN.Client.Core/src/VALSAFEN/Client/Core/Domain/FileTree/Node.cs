using System.Collections.Generic;

namespace VALSAFEN.Client.Core.Domain.FileTree
{
    /// <summary>
    /// A file or folder of a tree whose top nodes are computers: the path of a node is that of its
    /// parent and its name, "/name" right under the top; a top node's path is empty.
    /// </summary>
    public class Node
    {
        public Node(string name, Node parent)
        {
            Name = name;
            Parent = parent;
        }

        public string Name { get; }

        public Node Parent { get; }

        public List<Node> Children { get; } = new List<Node>();

        public Node Root => Parent == null ? this : Parent.Root;

        public string FullPath => Parent == null ? string.Empty : Parent.FullPath + "/" + Name;
    }
}
