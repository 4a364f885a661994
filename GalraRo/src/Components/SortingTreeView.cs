using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GalraRo.Components
{
	/// <summary>
	/// This control overrides the sort method on a treeview to maintain the selected node.
	/// </summary>
	public class SortingTreeView : TreeView
	{
		/// <summary>
		/// Overrides the sort method to store the selected node and to reselect it later
		/// </summary>
		public new void Sort()
		{
			// The selection is captured first because sorting rebuilds the node order and can lose
			// the selected node.
			TreeNode selected = this.SelectedNode;

			base.Sort();

			// Restores the selection and scrolls it into view; a null selection is only
			// reassigned.
			this.SelectedNode = selected;
			if (selected != null) selected.EnsureVisible();

		}
	}
	/// <summary>
	/// This class implements a method to flatten the hierarchy of a tree view
	/// </summary>
	public static class TreeViewExtension
	{
		/// <summary>
		/// Flattern the whole tree view
		/// </summary>
		public static IEnumerable<TreeNode> FlattenTree(this TreeView tv)
		{
			return FlattenTree(tv.Nodes);
		}
		/// <summary>
		/// Flatern the whole tree collection
		/// </summary>
		public static IEnumerable<TreeNode> FlattenTree(this TreeNodeCollection coll)
		{
			// Returns all nodes of one level before any of their descendants, so the order is
			// level by level, not depth-first; enumeration is lazy.
			return coll.Cast<TreeNode>().Concat(coll.Cast<TreeNode>().SelectMany(x => FlattenTree(x.Nodes)));
		}
	}

	/// <summary>
	/// Node sorter
	/// </summary>
	class NodeSorter: IComparer
	{
		/// <summary>
		/// Sort order
		/// </summary>
		private SortOrder enSort;

		public NodeSorter(frmPCD3Main mn)
		{
			SortOrder = SortOrder.Ascending;
            mainFrame = mn;
		}

		private readonly frmPCD3Main mainFrame = null;

		/// <summary>
		/// Sort direction
		/// </summary>
		public SortOrder SortOrder
		{
			private get { return enSort; }
			set { enSort = value; }
		}

		/// <summary>
		/// Compare and sort
		/// </summary>
		public int Compare(object x, object y)
		{
			TreeNode a;
			TreeNode b;
			// Descending order swaps the operands rather than negating the result, so every
			// comparison branch below reverses together.
			if (SortOrder == SortOrder.Ascending)
			{
				a = x as TreeNode;
				b = y as TreeNode;
			}
			else
			{
				a = y as TreeNode;
				b = x as TreeNode;
			}

            // Name sorting takes precedence over device and object ordering; Ordinal makes it
            // case-sensitive and culture-independent.
            if( mainFrame.SortByName)
            {
                return string.Compare( a.Text, b.Text, StringComparison.Ordinal);
            }
            // By Nodes
		    PCD3Device dev1 = a.Tag as PCD3Device;
		    PCD3Device dev2 = b.Tag as PCD3Device;
		    if( dev1 != null && dev2 != null) //if both nodes are PCD3Devices
		    {
		        return CompInt( dev1.nID, dev2.nID);
		    }
		    // By Object
		    PCD3Object obj1 = a.Tag as PCD3Object;
		    PCD3Object obj2 = b.Tag as PCD3Object;
		    if( obj1 != null && obj2 != null) //if both nodes are PCD3Object
		    {
		        int nRet = string.Compare( obj1.sShortcut, obj2.sShortcut, StringComparison.Ordinal);
                // Objects with the same shortcut fall back to their numeric ID, so equal shortcuts
                // still get a stable order.
                return nRet == 0 ? CompInt( obj1.nID, obj2.nID) : nRet;
		    }

		    // Mixed or untagged nodes compare as equal, leaving their relative order to the
		    // underlying sort.
		    return 0; // Incomparible
		}

		private static int CompInt( int nA, int nB)
		{
			// Explicit comparison instead of subtraction, which could overflow for IDs of opposite
			// sign far apart.
			return nA < nB ? -1 : nA > nB ? 1 : 0;
		}
	}
}
