/*
 * Shows the start dialog. Main continues only if "go" was pressed, because any other close,
 * including the window's close box, returns a result other than OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Demo
{
    /// <summary>
    /// Two-button form with "go" and "dont" choices. "go" closes it with DialogResult.OK, "dont"
    /// with DialogResult.Cancel.
    /// </summary>
    class DialogForm : Form
    {
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;

        public DialogForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(139, 53);
            this.button1.TabIndex = 0;
            this.button1.Text = "go";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(240, 163);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(138, 52);
            this.button2.TabIndex = 1;
            this.button2.Text = "dont";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // DialogForm
            // 
            this.ClientSize = new System.Drawing.Size(390, 227);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Name = "DialogForm";
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it and returns this
            // value.
            DialogResult = DialogResult.OK;
        }
    }

}
