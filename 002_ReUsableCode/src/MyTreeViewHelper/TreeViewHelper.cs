/*
 * Keeps a WinForms TreeView and an XML file of nested Folder and Key elements in step. Each edit
 * loads the file, finds the element whose id attribute equals the selected tree node's Tag through
 * an XPath from BuildXP, changes it, saves the file and then mirrors the change in the tree.
 * BuildHierFromXml rebuilds the whole tree from the file by recursion, giving folders image index
 * 1 and keys image index 2. GetNodeName and ShowContextMenu rely on those indexes to tell node
 * kinds apart.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Drawing;

namespace ReUsableCode.MyTreeViewHelper
{

    public class TreeViewHelper
    {
        #region Methods

        /// <summary>
        /// The tree node is removed only after the file is saved. Any failure, including no
        /// matching element (a null xNode), is shown in a message box instead of thrown.
        /// </summary>
        public static void DeleteNode(TreeView tvMain, string strXmlPath, string xpSearch)
        {
            try
            {
                // Load the XML Doc in order to edit it.
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(strXmlPath);

                // Build the temp XPath.
                bool isLeaf = false;
                string xpTemp = BuildXP(tvMain, ref isLeaf, xpSearch);

                // Edit the XML.
                XmlNode xNode = xDoc.SelectSingleNode(xpTemp);
                xNode.ParentNode.RemoveChild(xNode);

                // Save it and clean up.
                xDoc.Save(strXmlPath);

                tvMain.SelectedNode.Remove();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the other editors this has no try/catch, so load, lookup or save errors reach the
        /// caller. Keys keep their label as inner text and folders keep it in the name attribute,
        /// hence the isLeaf branch.
        /// </summary>
        public static void RenameNode(TreeView tvMain, string strXmlPath, string newText, string xpSearch)
        {
            // Load the XML Doc in order to edit it.
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(strXmlPath);

            // Build the temp XPath.
            bool isLeaf = false;
            string xpTemp = BuildXP(tvMain, ref isLeaf, xpSearch);

            // Update the XML.
            XmlElement NodeSelected = (XmlElement)xDoc.SelectSingleNode(xpTemp);
            if (isLeaf)
            {
                NodeSelected.InnerText = newText;
            }
            else
            {
                NodeSelected.SetAttribute("name", newText);
            }

            // Save it and clean up.
            xDoc.Save(strXmlPath);
        }

        public static string BuildXP(TreeView tvMain, ref bool leaf, string xpSearch)
        {
            string xp = "//" + xpSearch + "[@id='" + tvMain.SelectedNode.Tag + "']";

            // Leaf basically means : is a single key?
            if (xpSearch.Equals("Folder"))
            {
                leaf = false;
            }
            else
            {
                leaf = true;
            }

            return xp;
        }

        /// <summary>
        /// Adds a Folder element with a fresh GUID id beside the selected node (_AddToParent) or
        /// inside it, plus a matching tree node. Returns the new id, or an empty string after
        /// showing the error.
        /// </summary>
        public static string AddNewNode(TreeView tvMain, string strXmlPath, string xpSearch, bool _AddToParent)
        {
            string nodeId = string.Empty;
            try
            {
                // Update the XML File.
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(strXmlPath);

                // Build an XPath to select where this node should be
                // placed and get that node.
                bool isLeaf = false;
                nodeId = System.Guid.NewGuid().ToString();
                string xp = BuildXP(tvMain, ref isLeaf, xpSearch);
                XmlNode xParentNode = xDoc.SelectSingleNode(xp);

                // Build and append the new XML node.
                XmlElement xNewElement = xDoc.CreateElement("Folder");
                xNewElement.SetAttribute("id", nodeId);
                xNewElement.SetAttribute("name", "New Folder");

                // Update the TreeView.
                TreeNode tn = new TreeNode("New Folder");
                tn.Tag = nodeId;
                tn.SelectedImageIndex = 1;
                tn.ImageIndex = 1;
                if (_AddToParent)
                {
                    // For the root element, ParentNode is the document itself, so this throws
                    // before the save and the method returns an empty string.
                    xParentNode.ParentNode.AppendChild(xNewElement);
                    // Adding Node to Parent.
                    tvMain.SelectedNode.Parent.Nodes.Add(tn);
                }
                else
                {
                    // Adding node to Child.
                    xParentNode.AppendChild(xNewElement);
                    tvMain.SelectedNode.Nodes.Add(tn);
                }

                // Select Node in tree view
                xDoc.Save(strXmlPath);
                tvMain.Select();
                tvMain.SelectedNode = tn;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                nodeId = string.Empty;
            }

            return nodeId;
        }

        /// <summary>
        /// Each item must be an XmlElement, or the cast throws and a message box shows the error.
        /// ImportNode deep-copies each item into this document, because AppendChild rejects nodes
        /// owned by another XmlDocument.
        /// </summary>
        public static void AddNewNode(string strXmlPath, ArrayList xmlElements)
        {
            try
            {
                // Update the XML File.
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(strXmlPath);
                XmlElement rootElement = xDoc.DocumentElement;
                // Build and append the new XML node.
                XmlElement xNewElement = xDoc.CreateElement("Folder");
                xNewElement.SetAttribute("id", System.Guid.NewGuid().ToString());
                xNewElement.SetAttribute("name", "RegEdit Imports:" + System.DateTime.Now);
                rootElement.AppendChild(xNewElement);

                for (int i = 0; i < xmlElements.Count; i++)
                {
                    xNewElement.AppendChild(xDoc.ImportNode((XmlElement)xmlElements[i],true));
                }

                xDoc.Save(strXmlPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The root element must carry an id attribute, or Attributes["id"] is null and .Value
        /// throws. With hideLeafs set to true, only folders are built.
        /// </summary>
        public static void BuildHierFromXml(TreeView tv, string xmlFilePath, bool hideLeafs, ImageList imgL)
        {
            // Load the Xml file.
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(xmlFilePath);

            tv.Nodes.Clear();

            // Add the root node first.
            TreeNode tnRoot = new TreeNode(xDoc.DocumentElement.Name);
            tnRoot.ImageIndex = 1;
            tnRoot.SelectedImageIndex = 1;
            tnRoot.Tag = xDoc.DocumentElement.Attributes["id"].Value;
            tv.Nodes.Add(tnRoot);

            TreeNode tRoot = tv.Nodes[0];

            // Let the magic of recursion begin!!
            BuildHier(xDoc.DocumentElement, tRoot, hideLeafs);
        }

        /// <summary>
        /// Runs before BuildHier adds the folders, so keys always come ahead of subfolders under a
        /// node.
        /// </summary>
        private static void BuildLeafs(XmlNode _xmlNode, TreeNode _tn)
        {
            TreeNode tLeaf = null;
            for (int i = 0; i < _xmlNode.ChildNodes.Count; i++)
            {
                if (_xmlNode.ChildNodes[i].Name.Equals("Key"))
                {
                    tLeaf = new TreeNode(_xmlNode.ChildNodes[i].InnerText);
                    tLeaf.Tag = _xmlNode.ChildNodes[i].Attributes["id"].Value;
                    tLeaf.SelectedImageIndex = 2;
                    tLeaf.ImageIndex = 2;
                    _tn.Nodes.Add(tLeaf);

                }
            }
        }

        /// <summary>
        /// Each child that is not a Key is treated as a folder with name and id attributes. When
        /// leaves are hidden, the folders fill indexes 0, 1, 2 in order, so TNIndex finds the node
        /// just added. When leaves are shown, the keys come first, so Count - 1 is used. Example:
        /// two keys and then one folder put that folder at index 2.
        /// </summary>
        private static void BuildHier(XmlNode _xmlNode, TreeNode _tn, bool _hideLeafs)
        {
            TreeNode t = null;
            int TNIndex = 0;

            if (_xmlNode.HasChildNodes)
            {
                if (!_hideLeafs)
                {
                    BuildLeafs(_xmlNode, _tn);
                }

                for (int c = 0; c < _xmlNode.ChildNodes.Count; c++)
                {
                    if (!_xmlNode.ChildNodes[c].Name.Equals("Key"))
                    {
                        t = new TreeNode(_xmlNode.ChildNodes[c].Attributes["name"].Value);
                        t.Tag = _xmlNode.ChildNodes[c].Attributes["id"].Value;
                        t.ImageIndex = 1;
                        t.SelectedImageIndex = 1;
                        _tn.Nodes.Add(t);

                        if (_hideLeafs)
                        {
                            BuildHier(_xmlNode.ChildNodes[c], _tn.Nodes[TNIndex++], _hideLeafs);
                        }
                        else
                        {
                            BuildHier(_xmlNode.ChildNodes[c], _tn.Nodes[_tn.Nodes.Count - 1], _hideLeafs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a tree node to the element name that BuildXP searches for. A node with no parent
        /// gives "Favorites", image index 2 gives "Key" and takes precedence, and any other node
        /// gives "Folder".
        /// </summary>
        public static string GetNodeName(TreeNode tn)
        {
            string folderOrNodeType = "Folder";

            if (tn.Parent == null)
            {
                folderOrNodeType = "Favorites";
            }

            if (tn.SelectedImageIndex == 2)
            {
                folderOrNodeType = "Key";
            }
            return folderOrNodeType;
        }

        /// <summary>
        /// p is in TreeView client coordinates. The menu appears only when a node is hit whose
        /// image is not the folder index 1, which also excludes the root. The tag string reaches
        /// the menu through cms.Tag.
        /// </summary>
        public void ShowContextMenu(TreeView tv, Point p, string tag, ContextMenuStrip cms)
        {
            tv.SelectedNode = tv.GetNodeAt(p.X, p.Y);
            if (tv.SelectedNode != null && tv.SelectedNode.ImageIndex != 1)
            {
                cms.Tag = tag;
                cms.Show(tv, p);
            }

        }
        #endregion
    }
}
