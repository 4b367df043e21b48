namespace Atualizador
{
    partial class frmAtualizar
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAtualizar));
            this.progress_bar = new System.Windows.Forms.ProgressBar();
            this.lbDownload = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progress_bar
            // 
            this.progress_bar.Dock = System.Windows.Forms.DockStyle.Top;
            this.progress_bar.Location = new System.Drawing.Point(0, 0);
            this.progress_bar.Name = "progress_bar";
            this.progress_bar.Size = new System.Drawing.Size(415, 23);
            this.progress_bar.TabIndex = 0;
            // 
            // lbDownload
            // 
            this.lbDownload.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lbDownload.Location = new System.Drawing.Point(0, 31);
            this.lbDownload.Name = "lbDownload";
            this.lbDownload.Size = new System.Drawing.Size(415, 13);
            this.lbDownload.TabIndex = 1;
            this.lbDownload.Text = "................";
            this.lbDownload.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmAtualizar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(415, 44);
            this.Controls.Add(this.lbDownload);
            this.Controls.Add(this.progress_bar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAtualizar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Atualizando Emissor ValbeVo";
            this.Load += new System.EventHandler(this.frmAtualizar_Load);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ProgressBar progress_bar;
        private System.Windows.Forms.Label lbDownload;
    }
}
