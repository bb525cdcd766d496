namespace BackgroundSelectTool
{
    partial class BackgroundSelectTool
    {
        private System.ComponentModel.IContainer components;
        
        private delegate void finishedShellUpdate();
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BackgroundSelectTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Transparent;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BackgroundSelectTool";
            this.ShowIcon = false;
            this.Text = "BackgroundSelectTool";
            this.ResumeLayout(false);
        }
    }
}
