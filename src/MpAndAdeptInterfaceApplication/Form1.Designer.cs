namespace MpAndAdeptInterfaceApplication
{
    partial class Form1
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.buttonConvetToAdept = new System.Windows.Forms.Button();
            this.buttonConvertToMP = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonConvetToAdept
            // 
            this.buttonConvetToAdept.Location = new System.Drawing.Point(3, 12);
            this.buttonConvetToAdept.Name = "buttonConvetToAdept";
            this.buttonConvetToAdept.Size = new System.Drawing.Size(283, 23);
            this.buttonConvetToAdept.TabIndex = 0;
            this.buttonConvetToAdept.Text = "Convert MS Project file to Torbevex...";
            this.buttonConvetToAdept.UseVisualStyleBackColor = true;
            this.buttonConvetToAdept.Click += new System.EventHandler(this.buttonConvetToAdept_Click);
            // 
            // buttonConvertToMP
            // 
            this.buttonConvertToMP.Location = new System.Drawing.Point(3, 41);
            this.buttonConvertToMP.Name = "buttonConvertToMP";
            this.buttonConvertToMP.Size = new System.Drawing.Size(283, 23);
            this.buttonConvertToMP.TabIndex = 1;
            this.buttonConvertToMP.Text = "Convert Torbevex file to MS project...";
            this.buttonConvertToMP.UseVisualStyleBackColor = true;
            this.buttonConvertToMP.Click += new System.EventHandler(this.buttonConvertToMP_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(3, 70);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(283, 23);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 94);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonConvertToMP);
            this.Controls.Add(this.buttonConvetToAdept);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MS Project file convert tool";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonConvetToAdept;
        private System.Windows.Forms.Button buttonConvertToMP;
        private System.Windows.Forms.Button buttonClose;
    }
}
