// Stand-in for the Crownwood "Magic" docking library (MagicLibrary.dll): docking managers,
// contents, window contents, zones and the border control, written from the calls that BeamWare
// makes. Docking is done with plain WinForms panels: a zone per side of the container, window
// contents in it, and a tab per content.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Crownwood.Magic.Common;

namespace Crownwood.Magic.Common
{
    public enum VisualStyle { IDE, Plain }
}

namespace Crownwood.Magic.Controls
{
    /// <summary>A frame drawn around the control placed over it.</summary>
    public class BorderForControl : Control
    {
        public int BorderWidth { get; set; } = 1;

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen pen = new Pen(BackColor, BorderWidth))
            {
                e.Graphics.DrawRectangle(pen, BorderWidth / 2f, BorderWidth / 2f, Width - BorderWidth, Height - BorderWidth);
            }
        }
    }
}

namespace Crownwood.Magic.Docking
{
    public enum State { DockLeft, DockRight, DockTop, DockBottom, Floating }

    /// <summary>One dockable window: a control with a title, shown as a tab of a window content.</summary>
    public class Content
    {
        protected DockingManager _manager;
        protected WindowContent _parentWindowContent;
        protected bool _autoHidden = false;
        private Control control;
        private string title = "";
        internal TabPage Page = new TabPage();

        public Content(DockingManager manager, Control control, string title)
        {
            _manager = manager;
            Control = control;
            Title = title;
        }

        public Content(DockingManager manager, Control control) : this(manager, control, "") { }

        public Control Control
        {
            get { return control; }
            set
            {
                if (control != null) Page.Controls.Remove(control);
                control = value;
                if (control != null)
                {
                    control.Dock = DockStyle.Fill;
                    Page.Controls.Add(control);
                }
            }
        }

        public string Title
        {
            get { return title; }
            set { title = value; Page.Text = value; if (_parentWindowContent != null) _parentWindowContent.UpdateCaption(); }
        }

        /// <summary>The caption shown above the window; the title when not set.</summary>
        public string FullTitle { get; set; }

        /// <summary>
        /// HideButton and CloseButton are only stored in this stub: the caption is a plain label
        /// with no buttons on it, unlike Magic, where these show or hide the hide and close buttons
        /// on the window's caption.
        /// </summary>
        public bool HideButton { get; set; } = true;
        public bool CloseButton { get; set; } = true;
        public Size AutoHideSize { get; set; } = new Size(150, 150);
        private Size displaySize = new Size(150, 150);

        /// <summary>The size the content asks for in its zone; the zone grows to it.</summary>
        public Size DisplaySize
        {
            get { return displaySize; }
            set
            {
                displaySize = value;
                if (_parentWindowContent != null && Visible) _parentWindowContent.ParentZone.Fit(value);
            }
        }
        public Size FloatingSize { get; set; } = new Size(150, 150);
        public bool Visible { get; internal set; }

        /// <summary>Contents are always docked in a zone here: there is no floating or auto-hide.</summary>
        public bool Docked { get { return !_autoHidden; } }

        public WindowContent ParentWindowContent
        {
            get { return _parentWindowContent; }
            internal set { _parentWindowContent = value; }
        }

        /// <summary>Makes this content the selected tab of its window.</summary>
        public void BringToFront()
        {
            if (_parentWindowContent != null && Visible) _parentWindowContent.Select(this);
        }
    }

    public class ContentCollection : List<Content>
    {
    }

    /// <summary>A panel docked at one side of the container, holding window contents.</summary>
    public class Zone : Panel
    {
        internal State State;
        internal Splitter Splitter = new Splitter();
        internal List<WindowContent> Windows = new List<WindowContent>();

        internal bool Vertical { get { return State == State.DockLeft || State == State.DockRight; } }

        internal void Fit(Size size)
        {
            if (Vertical) Width = Math.Max(Width, size.Width); else Height = Math.Max(Height, size.Height);
        }

        internal void Relayout()
        {
            SuspendLayout();
            Controls.Clear();
            List<WindowContent> shown = Windows.FindAll(w => w.HasVisibleContent);
            // Controls added first are docked last, so the first window fills what is left.
            for (int i = 0; i < shown.Count; i++)
            {
                WindowContent w = shown[i];
                Controls.Add(w);
                if (i == 0)
                {
                    w.Dock = DockStyle.Fill;
                }
                else
                {
                    w.Dock = Vertical ? DockStyle.Bottom : DockStyle.Right;
                    Size s = w.PreferredDisplaySize;
                    if (Vertical) w.Height = s.Height; else w.Width = s.Width;
                }
            }
            ResumeLayout();
            Visible = shown.Count > 0;
            Splitter.Visible = Visible;
        }
    }

    /// <summary>A window in a zone that shows one or more contents.</summary>
    public class WindowContent : Panel
    {
        protected Label caption = new Label();
        protected TabControl tabs = new TabControl();
        internal List<Content> Contents = new List<Content>();

        public WindowContent()
        {
            caption.Dock = DockStyle.Top;
            caption.Height = 18;
            caption.BackColor = SystemColors.ActiveCaption;
            caption.ForeColor = SystemColors.ActiveCaptionText;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            tabs.Dock = DockStyle.Fill;
            tabs.SelectedIndexChanged += delegate { UpdateCaption(); };
            Controls.Add(tabs);
            Controls.Add(caption);
        }

        public Zone ParentZone { get; internal set; }

        internal bool HasVisibleContent { get { return Contents.Exists(c => c.Visible); } }

        internal Size PreferredDisplaySize
        {
            get
            {
                Size s = Size.Empty;
                foreach (Content c in Contents)
                {
                    if (c.Visible) s = new Size(Math.Max(s.Width, c.DisplaySize.Width), Math.Max(s.Height, c.DisplaySize.Height));
                }
                return s;
            }
        }

        internal void Add(Content c)
        {
            if (!Contents.Contains(c)) Contents.Add(c);
            c.ParentWindowContent = this;
        }

        internal void Show(Content c)
        {
            if (!tabs.TabPages.Contains(c.Page))
            {
                // Tabs keep the order in which the contents were added to this window.
                int index = 0;
                foreach (Content other in Contents)
                {
                    if (other == c) break;
                    if (tabs.TabPages.Contains(other.Page)) index++;
                }
                tabs.TabPages.Insert(index, c.Page);
            }
            c.Visible = true;
            UpdateCaption();
        }

        internal void Hide(Content c)
        {
            tabs.TabPages.Remove(c.Page);
            c.Visible = false;
            UpdateCaption();
        }

        internal void Select(Content c)
        {
            tabs.SelectedTab = c.Page;
        }

        internal void UpdateCaption()
        {
            Content current = CurrentContent;
            caption.Text = current == null ? "" : (current.FullTitle ?? current.Title);
        }

        public Content CurrentContent
        {
            get { return Contents.Find(c => c.Page == tabs.SelectedTab); }
        }
    }

    /// <summary>The window content that shows its contents as tabs.</summary>
    public class WindowContentTabbed : WindowContent
    {
    }

    /// <summary>
    /// Docks contents into zones at the sides of the container; the inner control fills the rest.
    /// </summary>
    public class DockingManager
    {
        private Control container;
        private Control innerControl;
        private Dictionary<State, Zone> zones = new Dictionary<State, Zone>();
        private ContentCollection contents = new ContentCollection();

        /// <summary>
        /// The visual style is ignored in this stub, so every caption and tab is drawn in the
        /// default WinForms look, unlike Magic, where it chooses between the IDE and Plain drawing.
        /// </summary>
        public DockingManager(Control container, VisualStyle vs)
        {
            this.container = container;
        }

        public ContentCollection Contents { get { return contents; } }
        /// <summary>
        /// CaptionFont and TabControlFont are only stored in this stub, so captions and tabs keep
        /// their default font, unlike Magic, which draws them in these fonts.
        /// </summary>
        public Font CaptionFont { get; set; }
        public Font TabControlFont { get; set; }
        /// <summary>
        /// ZoneMinMax is only stored in this stub, and windows in a zone get no minimize or
        /// maximize buttons, unlike Magic, where it turns those buttons on.
        /// </summary>
        public bool ZoneMinMax { get; set; }
        public bool AutoResize { get; set; }

        public Control InnerControl
        {
            get { return innerControl; }
            set
            {
                innerControl = value;
                innerControl.Dock = DockStyle.Fill;
                innerControl.BringToFront();
            }
        }

        private Zone GetZone(State state)
        {
            Zone zone;
            if (!zones.TryGetValue(state, out zone))
            {
                zone = new Zone();
                zone.State = state;
                // Floating falls through to the last branch, so a content given State.Floating is
                // docked at the bottom edge in this stub, unlike Magic, which shows it in a
                // floating window of its own.
                DockStyle dock = state == State.DockLeft ? DockStyle.Left : state == State.DockRight ? DockStyle.Right : state == State.DockTop ? DockStyle.Top : DockStyle.Bottom;
                zone.Dock = dock;
                zone.Splitter.Dock = dock;
                zone.Visible = false;
                zone.Splitter.Visible = false;
                // The zone sits just outside the inner control and inside all other docked
                // controls (menus, tool bars): the zone is docked before its splitter.
                container.Controls.Add(zone);
                container.Controls.Add(zone.Splitter);
                int inner = innerControl != null ? container.Controls.GetChildIndex(innerControl) : 0;
                container.Controls.SetChildIndex(zone.Splitter, inner);
                container.Controls.SetChildIndex(zone, inner + 1);
                if (innerControl != null) innerControl.BringToFront();
                zones[state] = zone;
            }
            return zone;
        }

        public WindowContent AddContentWithState(Content c, State state)
        {
            Zone zone = GetZone(state);
            Detach(c);
            WindowContentTabbed wc = new WindowContentTabbed();
            wc.ParentZone = zone;
            zone.Windows.Add(wc);
            wc.Add(c);
            if (zone.Windows.Count == 1)
            {
                if (zone.Vertical) zone.Width = c.DisplaySize.Width; else zone.Height = c.DisplaySize.Height;
            }
            ShowContent(c);
            return wc;
        }

        public WindowContent AddContentToZone(Content c, Zone zone, int index)
        {
            Detach(c);
            WindowContentTabbed wc = new WindowContentTabbed();
            wc.ParentZone = zone;
            zone.Windows.Insert(Math.Min(index, zone.Windows.Count), wc);
            wc.Add(c);
            ShowContent(c);
            return wc;
        }

        public WindowContent AddContentToWindowContent(Content c, WindowContent wc)
        {
            Detach(c);
            wc.Add(c);
            ShowContent(c);
            return wc;
        }

        /// <summary>Takes a content out of the window it was in before it is docked elsewhere.</summary>
        private void Detach(Content c)
        {
            WindowContent old = c.ParentWindowContent;
            if (old != null)
            {
                old.Hide(c);
                old.Contents.Remove(c);
                if (old.Contents.Count == 0) old.ParentZone.Windows.Remove(old);
                old.ParentZone.Relayout();
                c.ParentWindowContent = null;
            }
        }

        public void ShowContent(Content c)
        {
            if (c.ParentWindowContent == null)
            {
                AddContentWithState(c, State.DockRight);
            }
            WindowContent wc = c.ParentWindowContent;
            wc.Show(c);
            wc.ParentZone.Fit(c.DisplaySize);
            wc.ParentZone.Relayout();
        }

        public void HideContent(Content c)
        {
            WindowContent wc = c.ParentWindowContent;
            if (wc != null)
            {
                wc.Hide(c);
                wc.ParentZone.Relayout();
            }
            c.Visible = false;
        }

        /// <summary>Writes which contents are shown and the size of each zone.</summary>
        public byte[] SaveConfigToArray()
        {
            MemoryStream ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms))
            {
                w.WriteStartElement("DockingConfig");
                foreach (KeyValuePair<State, Zone> z in zones)
                {
                    w.WriteStartElement("Zone");
                    w.WriteAttributeString("State", z.Key.ToString());
                    w.WriteAttributeString("Size", (z.Value.Vertical ? z.Value.Width : z.Value.Height).ToString());
                    w.WriteEndElement();
                }
                foreach (Content c in contents)
                {
                    w.WriteStartElement("Content");
                    w.WriteAttributeString("Title", c.Title);
                    w.WriteAttributeString("Visible", c.Visible.ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return ms.ToArray();
        }

        /// <summary>Applies a configuration written by SaveConfigToArray; unknown entries are skipped.</summary>
        public void LoadConfigFromArray(byte[] config)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(config));
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Zone"))
            {
                Zone zone;
                if (zones.TryGetValue((State)Enum.Parse(typeof(State), e.GetAttribute("State")), out zone))
                {
                    int size = int.Parse(e.GetAttribute("Size"));
                    if (zone.Vertical) zone.Width = size; else zone.Height = size;
                }
            }
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Content"))
            {
                Content c = contents.Find(x => x.Title == e.GetAttribute("Title"));
                if (c == null) continue;
                if (bool.Parse(e.GetAttribute("Visible"))) ShowContent(c); else HideContent(c);
            }
        }
    }
}
