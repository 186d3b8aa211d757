/*
 * A tree node that carries an id, element type, util function type and description; an expandable
 * node gets one placeholder child so the tree draws an expand marker for it.
 */
using System.Windows.Forms;
using DALDARA.Data;
using DALDARA.Data.Entities.Utils;

namespace DALDARA.ChipTools
{
    public class ExtendedTreeNode : TreeNode
    {
        public ExtendedTreeNode(int id, ElementTypes nodeType, string text, bool isExpandable)
        {
            Id = id;
            Text = text;
            NodeType = nodeType;

            if (isExpandable)
            {
                // The placeholder is a plain TreeNode with the text "expandable", not an
                // ExtendedTreeNode.
                Nodes.Add("expandable");
            }
        }

        public int Id { get; set; }

        /// <summary>
        /// Gives the parent's Id, or 0 for a root node or a parent that is not an ExtendedTreeNode.
        /// </summary>
        public int ParentId
        {
            get
            {
                if (Parent is ExtendedTreeNode)
                {
                    return ((ExtendedTreeNode)Parent).Id;
                }

                return 0;
            }
        }

        public ElementTypes NodeType { get; set; }

        public Data.Entities.Utils.UtilPcmFunction.UtilFunctionTypes UtilFunctionType { get; set; }

        public string Description { get; set; }
    }
}
