namespace Display2DTools
{
  partial class ToolBarControl
  {
    private System.Windows.Forms.ImageList imageListToolbar;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolBar toolBar;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolBarControl));
      this.toolBar = new System.Windows.Forms.ToolBar();
      this.SuspendLayout();
      // 
      // toolBar
      // 
      resources.ApplyResources(this.toolBar, "toolBar");
      this.toolBar.Name = "toolBar";
      this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
      // 
      // ToolBarControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.toolBar);
      this.Name = "ToolBarControl";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
