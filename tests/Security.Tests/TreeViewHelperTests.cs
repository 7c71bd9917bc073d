/*
 * Tests the favourites tree helper on a temp XML file holding one folder with one registry key,
 * rewritten by the constructor for each test. It checks that a TreeView builds from the XML, and
 * that adding, renaming and deleting a folder update both the tree and the file. It also imports
 * Regedit favourites from the registry into the file, and checks that a right-click on empty space
 * selects nothing. The Regedit favourites key is emptied at construction and restored in Dispose.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using ReUsableCode.MyTreeViewHelper;
using ReUsableCode.RegistryHelpers;
using Xunit;

namespace Security.Tests
{
    public class TreeViewHelperTests : IDisposable
    {
        private const string RegeditFavorites = @"Software\Microsoft\Windows\CurrentVersion\Applets\Regedit\Favorites";
        private readonly string xmlPath = Path.GetTempFileName();
        /// <summary>
        /// Field initialisers run at construction, so the real favourites are saved and cleared
        /// before each test.
        /// </summary>
        private readonly TestRegistryValues favorites = new TestRegistryValues(RegeditFavorites);

        public TreeViewHelperTests()
        {
            File.WriteAllText(xmlPath,
                "<Favorites id=\"root\">" +
                "<Folder id=\"f1\" name=\"Start up\">" +
                "<Key id=\"k1\" Hive=\"HKEY_CURRENT_USER\">HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Run</Key>" +
                "</Folder></Favorites>");
        }

        public void Dispose()
        {
            File.Delete(xmlPath);
            favorites.Restore();
        }

        [Fact]
        public void FavouritesTree_BuildAddRenameDelete()
        {
            TreeView tv = new TreeView();
            TreeViewHelper.BuildHierFromXml(tv, xmlPath, false, null);

            TreeNode root = tv.Nodes[0];
            Assert.Equal("Favorites", root.Text);
            TreeNode folder = root.Nodes[0];
            Assert.Equal("Start up", folder.Text);
            Assert.Equal("Key", TreeViewHelper.GetNodeName(folder.Nodes[0]));
            Assert.Equal(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run", folder.Nodes[0].Text);

            tv.SelectedNode = folder;
            // Adds under the selected folder; the returned id becomes the new node's Tag, and the
            // new node is selected.
            string newId = TreeViewHelper.AddNewNode(tv, xmlPath, TreeViewHelper.GetNodeName(folder), false);
            Assert.Equal("New Folder", tv.SelectedNode.Text);
            Assert.Equal(newId, tv.SelectedNode.Tag);

            // Rebuilding from the file afterwards shows the new name, so the rename reached the
            // XML and not just the tree.
            TreeViewHelper.RenameNode(tv, xmlPath, "Renamed", "Folder");
            TreeViewHelper.BuildHierFromXml(tv, xmlPath, true, null);
            Assert.Equal("Renamed", tv.Nodes[0].Nodes[0].Nodes[0].Text);

            tv.SelectedNode = tv.Nodes[0].Nodes[0].Nodes[0];
            TreeViewHelper.DeleteNode(tv, xmlPath, "Folder");
            Assert.Empty(tv.Nodes[0].Nodes[0].Nodes);
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);
            // Looking up the folder's id in the reloaded file confirms it left the XML as well as
            // the tree.
            Assert.Null(doc.SelectSingleNode("//Folder[@id='" + newId + "']"));
        }

        [Fact]
        public void ImportRegeditFavorites_AddedAsAFolderOfKeys()
        {
            // The favourite's data carries a "My Computer\" prefix, which the assertions below
            // expect to be gone after import.
            RegistryKey regeditFavorites = Registry.CurrentUser.CreateSubKey(RegeditFavorites);
            regeditFavorites.SetValue("Run", @"My Computer\HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run");
            regeditFavorites.Close();

            ArrayList imported = RegistryHelper.ImportRegeditFavorites(xmlPath);
            // Writes the imported entries into the file, where they appear as the root's last
            // folder.
            TreeViewHelper.AddNewNode(xmlPath, imported);

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);
            XmlElement folder = (XmlElement)doc.DocumentElement.LastChild;
            Assert.StartsWith("RegEdit Imports:", folder.GetAttribute("name"));
            XmlElement key = (XmlElement)folder.FirstChild;
            Assert.Equal("HKEY_LOCAL_MACHINE", key.GetAttribute("Hive"));
            Assert.Equal(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run", key.InnerText);
        }

        [Fact]
        public void ShowContextMenu_AtAPointWithNoNode_ShowsNoMenu()
        {
            TreeView tv = new TreeView();
            TreeViewHelper.BuildHierFromXml(tv, xmlPath, false, null);
            // Reading Handle creates the native control, so the point test below has a real window
            // to query.
            Assert.NotEqual(IntPtr.Zero, tv.Handle);
            ContextMenuStrip cms = new ContextMenuStrip();

            // The bottom-right pixel lies away from the nodes, so no node is hit, and neither the
            // selection nor the menu's Tag is set.
            new TreeViewHelper().ShowContextMenu(tv, new System.Drawing.Point(tv.Width - 1, tv.Height - 1), "favourites", cms);
            Assert.Null(tv.SelectedNode);
            Assert.Null(cms.Tag);
        }
    }
}
