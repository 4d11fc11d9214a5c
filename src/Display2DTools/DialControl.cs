/*
 * A four-way push-button control. A press on its label picks one of four directions from where the
 * pointer lies against the control's two diagonals, shows the image for that direction and starts
 * a 200 ms timer. While the button is held, moving the pointer picks the direction again. Each
 * tick raises OnDialChangeHandler, when a handler is attached, with the last direction and a step
 * size that grows the longer the press lasts. Start and end events bracket each press, and release
 * restores image 0 and stops the timer.
 */
namespace Display2DTools
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    public enum DialSettingTypes
    {
        TopDown_BottomLocked,

        TopLocked_BottomUp,

        TopLocked_BottomDown,

        TopUp_BottomLocked
    }

    public class DialControl : UserControl
    {
        public delegate void DialChangeHandler(DialSettingTypes DialType, int Accelerate);

        public event DialChangeHandler OnDialChangeHandler;

        public delegate void StartDialChangeHandler();

        public event StartDialChangeHandler OnStartDialChangeHandler;

        public delegate void EndDialChangeHandler();

        public event EndDialChangeHandler OnEndDialChangeHandler;

        /// <summary>
        /// Holds the direction set by the most recent UpdateImage call, and every timer tick
        /// reports this value.
        /// </summary>
        private DialSettingTypes m_LastChange = DialSettingTypes.TopDown_BottomLocked;

        private bool m_MouseDown;

        /// <summary>
        /// Restarted on every press, and its elapsed time picks the step size in timer1_Tick.
        /// </summary>
        private Stopwatch m_StopWatch = new Stopwatch();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList DialImages;
        private System.Windows.Forms.Label lblDial;
        private System.Windows.Forms.Timer timer1;

        public DialControl()
        {
            this.InitializeComponent();

            // The tooltip is created in the designer's container, so Dispose releases it together
            // with the image list and the timer.
            m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            m_toolTip.SetToolTip(this.lblDial, this.m_ToolTipText);

            this.lblDial.MouseDown += new MouseEventHandler(this.lblDial_MouseDown);
            this.lblDial.MouseMove += new MouseEventHandler(this.lblDial_MouseMove);
            this.lblDial.MouseUp += new MouseEventHandler(this.lblDial_MouseUp);
        }

        System.Windows.Forms.ToolTip m_toolTip;
        private string m_ToolTipText = "";

        [Localizable(true)]
        public string ToolTipText
        {
            get { return m_ToolTipText; }
            set
            {
                m_ToolTipText = value;
                m_toolTip.SetToolTip(this.lblDial, this.m_ToolTipText);
            }
        }

        private void lblDial_MouseDown(object sender, MouseEventArgs e)
        {
            m_MouseDown = true;
            // The direction is picked before the timer starts, so the first tick reports this
            // press and not the previous one.
            this.UpdateImage(e.X, e.Y);
            this.timer1.Enabled = true;
            this.m_StopWatch.Reset();
            this.m_StopWatch.Start();

            if (OnStartDialChangeHandler != null)
            {
                OnStartDialChangeHandler();
            }
        }

        private void lblDial_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_MouseDown == true)
            {
                this.UpdateImage(e.X, e.Y);
            }
        }

        private void lblDial_MouseUp(object sender, MouseEventArgs e)
        {
            m_MouseDown = false;
            // Image 0 is the one shown while no direction is pressed.
            this.lblDial.ImageIndex = 0;
            this.timer1.Enabled = false;

            if (OnEndDialChangeHandler != null)
            {
                OnEndDialChangeHandler();
            }
        }

        /// <summary>
        /// Splits the control into four triangles along its diagonals, using the slope m = Height /
        /// Width. It tests whether the point is above or below y = m·x, then above or below y =
        /// Height − m·x. For a 100×100 control m is 1, so a press at (50, 90) is below both lines
        /// and gives image 4. A press at (10, 50) is below the first line but above the second (50
        /// &lt; 90) and gives image 3.
        /// </summary>
        private void UpdateImage(int X, int Y)
        {
            double XPos = this.Width;
            double YPos = this.Height;
            double m = YPos / XPos;

            if (Y > m * X)
            {
                // Region Bottom
                if (Y > YPos - m * X)
                {
                    this.lblDial.ImageIndex = 4;
                    this.m_LastChange = DialSettingTypes.TopUp_BottomLocked;
                }
                else
                {
                    // Region Left
                    this.lblDial.ImageIndex = 3;
                    this.m_LastChange = DialSettingTypes.TopLocked_BottomDown;
                }
            }
            else
            {
                // Region Top
                if (Y < YPos - m * X)
                {
                    this.lblDial.ImageIndex = 2;
                    this.m_LastChange = DialSettingTypes.TopDown_BottomLocked;
                }
                else
                {
                    // Region Right
                    this.lblDial.ImageIndex = 1;
                    this.m_LastChange = DialSettingTypes.TopLocked_BottomUp;
                }
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (OnDialChangeHandler != null)
            {
                int Accelerate = 1;
                // The step size depends on how long the press has lasted: 1 for the first 2 s, 10
                // after 2 s and 20 after 5 s. At the 200 ms interval, a press held for 3 s reports
                // 10 on each tick.
                if (m_StopWatch.ElapsedMilliseconds > 5000)
                {
                    Accelerate = 20;
                }
                else if (m_StopWatch.ElapsedMilliseconds > 2000)
                {
                    Accelerate = 10;
                }

                OnDialChangeHandler(m_LastChange, Accelerate);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing == true && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads the five images from resources with fuchsia as the transparent colour, attaches
        /// them to the label and sets the repeat timer to 200 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialControl));
            this.DialImages = new System.Windows.Forms.ImageList(this.components);
            this.lblDial = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();

            // DialImages
            this.DialImages.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("DialImages.ImageStream");
            this.DialImages.TransparentColor = System.Drawing.Color.Fuchsia;
            this.DialImages.Images.SetKeyName(0, "Ipod button all.png");
            this.DialImages.Images.SetKeyName(1, "Ipod button right.png");
            this.DialImages.Images.SetKeyName(2, "Ipod button up.png");
            this.DialImages.Images.SetKeyName(3, "Ipod button left.png");
            this.DialImages.Images.SetKeyName(4, "Ipod button down.png");

            // lblDial
            resources.ApplyResources(this.lblDial, "lblDial");
            this.lblDial.ImageList = this.DialImages;
            this.lblDial.Name = "lblDial";

            // timer1
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

            // DialControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblDial);
            this.Name = "DialControl";
            this.ResumeLayout(false);
        }
    }
}
