using System.Drawing;
using System.Windows.Forms;

namespace Display2DControls
{
    /// <summary>
    /// The small form that shows the overview strip's status while the user drags.
    /// </summary>
    public class XViewStatus : Form
    {
        private Label m_StatusLabel = new Label();

        public XViewStatus()
        {
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Info;
            m_StatusLabel.Dock = DockStyle.Fill;
            m_StatusLabel.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(m_StatusLabel);
        }

        public string StatusText
        {
            get { return m_StatusLabel.Text; }
            set { m_StatusLabel.Text = value; }
        }
    }
}
