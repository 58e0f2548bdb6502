// Stand-in for JWC's MruStripMenu / MruStripMenuInline: a most-recently-used file list shown in a
// menu and kept in the registry, written from the calls that BeamWare makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace JWC
{
    /// <summary>Recent files shown as the entries of a sub menu.</summary>
    public class MruStripMenu
    {
        public delegate void ClickedHandler(int number, string filename);

        protected ToolStripMenuItem recentFileMenuItem;
        protected ClickedHandler clickedHandler;
        protected string registryKeyName;
        protected int maxEntries;
        protected List<string> files = new List<string>();

        public MruStripMenu(ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, bool loadFromRegistry, int maxEntries)
        {
            this.recentFileMenuItem = recentFileMenuItem;
            this.clickedHandler = clickedHandler;
            this.registryKeyName = registryKeyName + "\\MRU";
            this.maxEntries = maxEntries;
            if (loadFromRegistry) LoadFromRegistry();
        }

        /// <summary>Puts a file at the top of the list; the oldest entry falls off past maxEntries.</summary>
        public void AddFile(string filename)
        {
            RemoveEntry(filename);
            files.Insert(0, filename);
            if (files.Count > maxEntries) files.RemoveAt(files.Count - 1);
            Rebuild();
        }

        public void RemoveFile(string filename)
        {
            RemoveEntry(filename);
            Rebuild();
        }

        private void RemoveEntry(string filename)
        {
            files.RemoveAll(f => string.Equals(Path.GetFullPath(f), Path.GetFullPath(filename), StringComparison.OrdinalIgnoreCase));
        }

        public void LoadFromRegistry()
        {
            files.Clear();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKeyName))
            {
                if (key != null)
                {
                    for (int i = 1; i <= maxEntries; i++)
                    {
                        string f = key.GetValue("File" + i) as string;
                        if (!string.IsNullOrEmpty(f)) files.Add(f);
                    }
                }
            }
            Rebuild();
        }

        public void SaveToRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKeyName))
            {
                for (int i = 1; i <= maxEntries; i++)
                {
                    if (i <= files.Count) key.SetValue("File" + i, files[i - 1]);
                    else key.DeleteValue("File" + i, false);
                }
            }
        }

        protected ToolStripMenuItem CreateItem(int number)
        {
            // The item text holds the full path in this stub, unlike JWC's menu, which shortens
            // long paths for display.
            ToolStripMenuItem item = new ToolStripMenuItem("&" + number + " " + files[number - 1]);
            item.Tag = files[number - 1];
            item.Click += delegate { clickedHandler(number, (string)item.Tag); };
            return item;
        }

        protected virtual void Rebuild()
        {
            recentFileMenuItem.DropDownItems.Clear();
            for (int i = 1; i <= files.Count; i++) recentFileMenuItem.DropDownItems.Add(CreateItem(i));
            recentFileMenuItem.Enabled = files.Count > 0;
        }
    }

    /// <summary>Recent files shown in the owning menu itself, in place of a placeholder item.</summary>
    public class MruStripMenuInline : MruStripMenu
    {
        private ToolStripMenuItem owningMenu;
        private List<ToolStripItem> shown = new List<ToolStripItem>();

        public MruStripMenuInline(ToolStripMenuItem owningMenu, ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, bool loadFromRegistry, int maxEntries)
            : base(recentFileMenuItem, clickedHandler, registryKeyName, false, maxEntries)
        {
            this.owningMenu = owningMenu;
            recentFileMenuItem.Visible = false;
            if (loadFromRegistry) LoadFromRegistry();
        }

        protected override void Rebuild()
        {
            if (owningMenu == null) return;
            foreach (ToolStripItem item in shown) owningMenu.DropDownItems.Remove(item);
            shown.Clear();
            int index = owningMenu.DropDownItems.IndexOf(recentFileMenuItem);
            for (int i = 1; i <= files.Count; i++)
            {
                ToolStripMenuItem item = CreateItem(i);
                owningMenu.DropDownItems.Insert(index + i, item);
                shown.Add(item);
            }
        }
    }
}
