using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorveTia.ValraDex.Text;

namespace TorveTia.ValraDex.Forms.Controls
{
    public static class TreeViewHelpers
    {
        /// <summary>
        /// Removes nodes with the given tag from the tree view, recursing as necessary.
        /// </summary>
        /// <param name="treeview"></param>
        /// <param name="tag"></param>
        public static void RemoveAllNodesWithTag(TreeView treeview, object tag)
        {
            RemoveAllNodesWithTag(treeview.Nodes, tag);
        }

        /// <summary>
        /// Removes nodes with the given tag from the tree view, recursing as necessary.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="tag"></param>
        public static void RemoveAllNodesWithTag(TreeNodeCollection nodes, object tag)
        {
            // Walking backwards means removing the node at i does not shift nodes not yet visited.
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                TreeNode node = nodes[i];

                // == on object compares references, so an equal value in a different instance does
                // not match (a separately boxed number, for example).
                if (node.Tag == tag)
                {
                    node.Remove();
                }

                // Children are searched whether or not the parent matched.
                RemoveAllNodesWithTag(node.Nodes, tag);
            }
        }

        /// <summary>
        /// Removes all nodes with the given text from the tree view, recursing as necessary.
        /// </summary>
        /// <param name="treeview"></param>
        /// <param name="text"></param>
        /// <param name="comparisonType"></param>
        public static void RemoveAllNodesWithText(TreeView treeview, string text, StringComparison comparisonType)
        {
            RemoveAllNodesWithText(treeview.Nodes, text, comparisonType);
        }

        /// <summary>
        /// Removes all nodes with the given text from the tree view, recursing as necessary.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="text"></param>
        /// <param name="comparisonType"></param>
        public static void RemoveAllNodesWithText(TreeNodeCollection nodes, string text, StringComparison comparisonType)
        {
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                TreeNode node = nodes[i];

                // The comparison rule comes from comparisonType, so case and culture handling are
                // up to the caller.
                if (TextFunctions.Equals(node.Text, text, comparisonType))
                {
                    node.Remove();
                }

                RemoveAllNodesWithText(node.Nodes, text, comparisonType);
            }
        }

        /// <summary>
        /// Determine if a node with the given tag exists
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="tag"></param>
        /// <param name="recursive"></param>
        /// <returns></returns>
        public static bool NodeWithTagExists(TreeNodeCollection nodes, object tag, bool recursive)
        {
            // Depth-first, parent before children; the first match ends the search.
            foreach (TreeNode node in nodes)
            {
                // Reference comparison, as in RemoveAllNodesWithTag.
                if (node.Tag == tag)
                {
                    return true;
                }

                // With recursive false, only the top level of nodes is checked.
                if (recursive && NodeWithTagExists(node.Nodes, tag, recursive)) 
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determine if a node with the given text exists
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="text"></param>
        /// <param name="recursive"></param>
        /// <returns></returns>
        public static bool NodeWithTextExists(TreeNodeCollection nodes, string text, StringComparison comparisonType, bool recursive)
        {
            foreach ( TreeNode node in nodes )
            {
                // With recursive false, only the top level is checked.
                if ( TextFunctions.Equals(node.Text, text, comparisonType) )
                {
                    return true;
                }

                if (recursive && NodeWithTextExists(node.Nodes, text, comparisonType, recursive) )
                {
                    return true;
                }
            }

            return false;
        }
    }
}
