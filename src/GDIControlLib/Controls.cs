/*
 * Skinned WinForms controls for the plug-in's windows. FadeButton swaps its BackgroundImage among
 * three images as the mouse enters, presses, releases and leaves, and paints that image, its Image
 * and its Text itself. RoundPanel draws an optional rounded border through RoundedRectangle, whose
 * corners come from the RectangleCorners flags, and draws its Text like a label. SkinTextBox wraps
 * a borderless TextBox and passes its text, key events and several properties through. ProgressBar
 * clamps Value to 0..Maximum and fills that share of its width, drawing ProgressBarSkin images
 * over plain fills when they are given.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PriviZo.Plugin.GDIControlLib.Skins;

namespace PriviZo.Plugin.GDIControlLib
{
    /// <summary>
    /// Each corner is its own bit, so corners combine; All is 15, and Corner tests a flag with
    /// (corners &amp; corner) == corner.
    /// </summary>
    [Flags]
    public enum RectangleCorners
    {
        None = 0, TopLeft = 1, TopRight = 2, BottomLeft = 4, BottomRight = 8,
        All = TopLeft | TopRight | BottomLeft | BottomRight
    }
}

namespace PriviZo.Plugin.GDIControlLib.Controls
{
    /// <summary>A button drawn with the skin image of its mouse state, its image and its text.</summary>
    public class FadeButton : Button
    {
        /// <summary>
        /// The normal image is kept apart from BackgroundImage so that leaving or releasing can
        /// return to it after a hover or press image has replaced it.
        /// </summary>
        private Image imageMouseLeave;
        private bool hover;
        private bool pressed;

        public Image ImageMouseDown { get; set; }
        public Image ImageMouseHover { get; set; }

        public Image ImageMouseLeave
        {
            get { return imageMouseLeave; }
            set
            {
                imageMouseLeave = value;
                // While the mouse is over the button, the hover image stays shown; the new normal
                // image appears on the next leave.
                if (!hover)
                {
                    this.BackgroundImage = value;
                }
            }
        }

        public FadeButton()
        {
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            // With no hover image set, the normal image stays.
            this.BackgroundImage = ImageMouseHover ?? imageMouseLeave;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            this.BackgroundImage = imageMouseLeave;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            // With no pressed image set, the button keeps whatever image it shows, hover or
            // normal.
            this.BackgroundImage = ImageMouseDown ?? this.BackgroundImage;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            // Releasing while still over the button brings back the hover image; otherwise hover
            // was cleared on leave and the normal image returns.
            this.BackgroundImage = hover ? (ImageMouseHover ?? imageMouseLeave) : imageMouseLeave;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle content = this.ClientRectangle;
            if (this.BackgroundImage != null)
            {
                // The skin image is stretched over the whole client area; without one, a standard
                // button face is drawn, pushed while pressed.
                e.Graphics.DrawImage(this.BackgroundImage, content);
            }
            else
            {
                ControlPaint.DrawButton(e.Graphics, content, pressed ? ButtonState.Pushed : ButtonState.Normal);
            }
            if (this.Image != null)
            {
                // The image sits 4 pixels from the left and is centred vertically, and the text
                // area then starts after it: a 16-pixel image on an 80-pixel button centres the
                // text in x 20..80.
                e.Graphics.DrawImage(this.Image, 4, (this.Height - this.Image.Height) / 2);
                content = new Rectangle(this.Image.Width + 4, 0, this.Width - this.Image.Width - 4, this.Height);
            }
            // Disabled buttons draw their text in the system grey text colour.
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, content, this.Enabled ? this.ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }

    /// <summary>A panel with a rounded border that also draws its Text, so it serves as a label.</summary>
    public class RoundPanel : Panel
    {
        public RoundPanel()
        {
            this.RoundStyle = RectangleCorners.All;
            // ResizeRedraw repaints the whole border on every resize, and double buffering keeps
            // that repaint from flickering.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public int Radius { get; set; }
        public RectangleCorners RoundStyle { get; set; }
        public Padding Splitter { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                // The text is drawn in OnPaint rather than by a child control, so setting it must
                // request a repaint.
                this.Invalidate();
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // With text, the size is the measured single-line text in the panel's font, and
            // proposedSize is ignored; without text, the Panel default applies.
            return string.IsNullOrEmpty(this.Text) ? base.GetPreferredSize(proposedSize) : TextRenderer.MeasureText(this.Text, this.Font);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (this.AutoSize)
            {
                // With AutoSize on, every text change resizes the panel to fit the text.
                this.Size = this.GetPreferredSize(Size.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.BorderWidth > 0)
            {
                // Width and height shrink by the border width to pull the right and bottom edges
                // in: a 100x40 panel with a 2-pixel border draws its path on 0,0,98,38.
                Rectangle rect = new Rectangle(0, 0, this.Width - this.BorderWidth, this.Height - this.BorderWidth);
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (GraphicsPath path = RoundedRectangle(rect, this.Radius, this.RoundStyle))
                using (Pen pen = new Pen(this.BorderColor, this.BorderWidth))
                {
                    e.Graphics.DrawPath(pen, path);
                }
            }
            if (!string.IsNullOrEmpty(this.Text))
            {
                // Text is drawn left aligned over the whole client area, border included, and
                // wraps at word breaks.
                TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor, TextFormatFlags.Left | TextFormatFlags.WordBreak);
            }
        }

        /// <summary>
        /// Builds one closed figure clockwise from the top-left corner, where each corner is a
        /// quarter arc or a single point, and the segments are joined by the straight edges.
        /// </summary>
        internal static GraphicsPath RoundedRectangle(Rectangle rect, int radius, RectangleCorners corners)
        {
            GraphicsPath path = new GraphicsPath();
            // The arc diameter is twice the radius, capped by the shorter side and at least 1:
            // radius 10 on a 100x15 rectangle gives d = 15.
            int d = Math.Max(1, Math.Min(radius * 2, Math.Min(rect.Width, rect.Height)));
            // Start angles 180, 270, 0 and 90 with 90-degree sweeps trace the four corners in
            // clockwise order.
            Corner(path, corners, RectangleCorners.TopLeft, new Rectangle(rect.X, rect.Y, d, d), 180, rect.Location);
            Corner(path, corners, RectangleCorners.TopRight, new Rectangle(rect.Right - d, rect.Y, d, d), 270, new Point(rect.Right, rect.Y));
            Corner(path, corners, RectangleCorners.BottomRight, new Rectangle(rect.Right - d, rect.Bottom - d, d, d), 0, new Point(rect.Right, rect.Bottom));
            Corner(path, corners, RectangleCorners.BottomLeft, new Rectangle(rect.X, rect.Bottom - d, d, d), 90, new Point(rect.X, rect.Bottom));
            path.CloseFigure();
            return path;
        }

        private static void Corner(GraphicsPath path, RectangleCorners corners, RectangleCorners corner, Rectangle arc, float start, Point point)
        {
            if ((corners & corner) == corner)
            {
                path.AddArc(arc, start, 90);
            }
            else
            {
                // A zero-length line at the square corner makes the joining edges meet there,
                // giving a sharp corner.
                path.AddLine(point, point);
            }
        }
    }

    /// <summary>A text box inside a padded skin frame; InnerTextBox is the real box.</summary>
    public class SkinTextBox : UserControl
    {
        /// <summary>
        /// The inner box fills the area inside Padding, which is exposed as Splitter, so the
        /// padding sets the width of the frame around it.
        /// </summary>
        private readonly TextBox innerTextBox = new TextBox();
        private readonly ToolTip toolTipControl = new ToolTip();
        private string toolTip;

        public SkinTextBox()
        {
            innerTextBox.BorderStyle = BorderStyle.None;
            innerTextBox.Dock = DockStyle.Fill;
            // The inner box's events are raised again as this control's own, so handlers on
            // SkinTextBox see typing in the inner box.
            innerTextBox.TextChanged += (sender, e) => this.OnTextChanged(e);
            innerTextBox.KeyPress += (sender, e) => this.OnKeyPress(e);
            innerTextBox.KeyDown += (sender, e) => this.OnKeyDown(e);
            this.BorderStyle = BorderStyle.FixedSingle;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(innerTextBox);
        }

        public TextBox InnerTextBox
        {
            get { return innerTextBox; }
        }

        public override string Text
        {
            get { return innerTextBox.Text; }
            set { innerTextBox.Text = value; }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                // The colour is copied to the inner box so the frame and the text area match.
                innerTextBox.BackColor = value;
            }
        }

        public bool Multiline
        {
            get { return innerTextBox.Multiline; }
            set { innerTextBox.Multiline = value; }
        }

        public bool ReadOnly
        {
            get { return innerTextBox.ReadOnly; }
            set { innerTextBox.ReadOnly = value; }
        }

        public ScrollBars ScrollBars
        {
            get { return innerTextBox.ScrollBars; }
            set { innerTextBox.ScrollBars = value; }
        }

        public Padding Splitter
        {
            get { return this.Padding; }
            set { this.Padding = value; }
        }

        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                // The tooltip is attached to the inner box, because that is the control under the
                // mouse.
                toolTipControl.SetToolTip(innerTextBox, value);
            }
        }
    }

    public class SkinListView : ListView
    {
    }

    /// <summary>A label with an icon before its text.</summary>
    public class IconLabel : Label
    {
        public IconLabel()
        {
            // The icon sits at the left, and AutoEllipsis cuts long text with an ellipsis.
            this.ImageAlign = ContentAlignment.MiddleLeft;
            this.AutoEllipsis = true;
        }

        public ContentAlignment ContentAlignment
        {
            get { return this.TextAlign; }
            set { this.TextAlign = value; }
        }

        public Image Icon
        {
            get { return this.Image; }
            set { this.Image = value; }
        }

        public StringTrimming TextTrimming { get; set; }
    }

    /// <summary>A skinned progress bar whose Value stays within 0..Maximum.</summary>
    public class ProgressBar : Control
    {
        /// <summary>
        /// Maximum defaults to 100.
        /// </summary>
        private float maximum = 100f;
        private float value;

        public ProgressBar()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public ProgressBarSkin Skin { get; set; }

        public float Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                // Assigning the current value again re-clamps it, so lowering Maximum below Value
                // pulls Value down.
                this.Value = this.value;
            }
        }

        public float Value
        {
            get { return value; }
            set
            {
                // Clamps to 0..Maximum: with Maximum 100, 120 becomes 100, and -5 or NaN becomes
                // 0; each assignment also repaints.
                this.value = value > maximum ? maximum : (value > 0 ? value : 0);
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            // The filled width is Value's share of the full width: Value 25 of 100 on a 200-pixel
            // bar fills 50 pixels. A Maximum of 0 or less fills nothing and avoids division by
            // zero.
            Rectangle done = new Rectangle(0, 0, maximum > 0 ? (int)(this.Width * value / maximum) : 0, this.Height);
            // Plain fills come first so the bar still shows without a skin or skin image; skin
            // images are stretched over them.
            e.Graphics.FillRectangle(Brushes.WhiteSmoke, rect);
            if (Skin != null && Skin.Background != null)
            {
                e.Graphics.DrawImage(Skin.Background, rect);
            }
            e.Graphics.FillRectangle(Brushes.SteelBlue, done);
            if (Skin != null && Skin.Progress != null)
            {
                e.Graphics.DrawImage(Skin.Progress, done);
            }
            e.Graphics.DrawRectangle(Pens.Gray, rect);
        }
    }
}

namespace PriviZo.Plugin.GDIControlLib.Skins
{
    /// <summary>The images a ProgressBar draws with.</summary>
    public class ProgressBarSkin
    {
        public Image Background { get; set; }
        public Image Light { get; set; }
        public Image Progress { get; set; }
        public Padding BackgroundSplitter { get; set; }
        public Padding ProgressSplitter { get; set; }
        public Padding Padding { get; set; }
        public int Radius { get; set; }
    }
}
