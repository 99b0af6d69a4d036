/*
 * A two-column frame built from RoundPanels. OnLayout places Panel1 over Panel4 in a left column
 * Panel1Width wide, and Panel2 over PanelStatus in the rest, with a one-pixel gap between the
 * columns and a 23-pixel bottom strip. PanelStatus holds two left-docked labels, and the status
 * properties pass text, visibility and icon through to them. Panel3 starts hidden and is shown or
 * hidden through InfoPanelVisible, but OnLayout does not place it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PriviZo.Plugin.GDIControlLib.Controls
{
    /// <summary>
    /// A two-column layout: Panel1 on the left (Panel1Width wide) above Panel4, Panel2 on the right
    /// above PanelStatus, which shows the status texts; Panel3 is the info panel.
    /// </summary>
    public class LayoutContainer : RoundPanel
    {
        /// <summary>
        /// The height of the bottom strip shared by Panel4 and PanelStatus.
        /// </summary>
        private const int StatusHeight = 23;
        private readonly Label statusLeft = new Label();
        private readonly Label statusRight = new Label();
        /// <summary>
        /// The left column's width in pixels until Panel1Width is set.
        /// </summary>
        private int panel1Width = 200;

        public LayoutContainer()
        {
            this.Panel1 = new RoundPanel();
            this.Panel2 = new RoundPanel();
            this.Panel3 = new RoundPanel();
            this.Panel4 = new RoundPanel();
            this.PanelStatus = new RoundPanel();
            this.Panel3.Visible = false;
            statusLeft.Dock = statusRight.Dock = DockStyle.Left;
            statusLeft.AutoSize = statusRight.AutoSize = true;
            statusLeft.BackColor = statusRight.BackColor = Color.Transparent;
            statusLeft.TextAlign = statusRight.TextAlign = ContentAlignment.MiddleLeft;
            this.PanelStatus.Controls.Add(statusRight);
            // statusLeft is added after statusRight so it is docked first and takes the left edge,
            // with the right label following it.
            this.PanelStatus.Controls.Add(statusLeft);
            this.Controls.AddRange(new Control[] { this.Panel1, this.Panel2, this.Panel3, this.Panel4, this.PanelStatus });
        }

        public RoundPanel Panel1 { get; private set; }
        public RoundPanel Panel2 { get; private set; }
        public RoundPanel Panel3 { get; private set; }
        public RoundPanel Panel4 { get; private set; }
        public RoundPanel PanelStatus { get; private set; }

        public int Panel1Width
        {
            get { return panel1Width; }
            set
            {
                panel1Width = value;
                // PerformLayout reruns OnLayout so the columns move at once.
                this.PerformLayout();
            }
        }

        public string StatusLeftText
        {
            get { return statusLeft.Text; }
            set { statusLeft.Text = value; }
        }

        public bool StatusLeftVisible
        {
            get { return statusLeft.Visible; }
            set { statusLeft.Visible = value; }
        }

        public string StatusRightText
        {
            get { return statusRight.Text; }
            set { statusRight.Text = value; }
        }

        public bool StatusRightVisible
        {
            get { return statusRight.Visible; }
            set { statusRight.Visible = value; }
        }

        public Image StatusRightIcon
        {
            get { return statusRight.Image; }
            set { statusRight.Image = value; }
        }

        public bool InfoPanelVisible
        {
            get { return this.Panel3.Visible; }
            set { this.Panel3.Visible = value; }
        }

        public string InfoTitle { get; set; }
        public bool StatusRightLabelVisible { get; set; }
        public Color GridLineColor { get; set; }
        public int LeftMaxWidth { get; set; }
        public int LeftMinWidth { get; set; }
        public bool Button1Enabled { get; set; }
        public bool Button1Visible { get; set; }
        public bool Button2Enabled { get; set; }
        public bool Button2Visible { get; set; }
        public bool Button3Enabled { get; set; }
        public bool Button3Visible { get; set; }
        public bool Button4Enabled { get; set; }
        public bool Button4Visible { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            Rectangle area = this.DisplayRectangle;
            // The top row gets the height left above the strip, and the right column gets the
            // width minus the left column and the 1-pixel gap. A 600x400 area with Panel1Width 200
            // gives Panel1 200x377, Panel4 200x23 at y 377, and Panel2 399x377 at x 201.
            int top = area.Height - StatusHeight;
            int right = area.Width - panel1Width - 1;
            // Skips placing while the panels have not yet been created.
            if (this.Panel1 != null)
            {
                // Docking is turned off so that no dock setting overrides the explicit bounds set
                // below.
                this.Panel1.Dock = this.Panel2.Dock = this.Panel4.Dock = this.PanelStatus.Dock = DockStyle.None;
                this.Panel1.Bounds = new Rectangle(area.X, area.Y, panel1Width, top);
                this.Panel4.Bounds = new Rectangle(area.X, area.Y + top, panel1Width, StatusHeight);
                this.Panel2.Bounds = new Rectangle(area.X + panel1Width + 1, area.Y, right, top);
                this.PanelStatus.Bounds = new Rectangle(area.X + panel1Width + 1, area.Y + top, right, StatusHeight);
            }
            base.OnLayout(levent);
        }
    }
}
