/*
 * An about box made of a black panel holding three white labels, with the layout, sizes and
 * placement loaded from the form's resources by InitializeComponent. After construction, the
 * caller fills it through the setters and then shows it. The setters write straight into the
 * labels, the window caption and the panel's background image.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELRETIA.AREXSystem.Resources.Dialogs
{
  /// <summary>
  /// About window.
  /// </summary>
  public class AboutForm : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelBack;
    private System.Windows.Forms.Label labelProduct;
    private System.Windows.Forms.Label labelInformation;
    private System.Windows.Forms.Label labelCopyright;

    public AboutForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// When disposing, this releases the component container if one was created, then lets the base
    /// form free its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
      this.panelBack = new System.Windows.Forms.Panel();
      this.labelInformation = new System.Windows.Forms.Label();
      this.labelCopyright = new System.Windows.Forms.Label();
      this.labelProduct = new System.Windows.Forms.Label();
      this.panelBack.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelBack
      // 
      this.panelBack.BackColor = System.Drawing.Color.Black;
      this.panelBack.Controls.Add(this.labelInformation);
      this.panelBack.Controls.Add(this.labelCopyright);
      this.panelBack.Controls.Add(this.labelProduct);
      resources.ApplyResources(this.panelBack, "panelBack");
      this.panelBack.Name = "panelBack";
      // 
      // labelInformation
      // 
      this.labelInformation.BackColor = System.Drawing.Color.Black;
      resources.ApplyResources(this.labelInformation, "labelInformation");
      this.labelInformation.ForeColor = System.Drawing.Color.White;
      this.labelInformation.Name = "labelInformation";
      // 
      // labelCopyright
      // 
      this.labelCopyright.BackColor = System.Drawing.Color.Black;
      resources.ApplyResources(this.labelCopyright, "labelCopyright");
      this.labelCopyright.ForeColor = System.Drawing.Color.White;
      this.labelCopyright.Name = "labelCopyright";
      // 
      // labelProduct
      // 
      this.labelProduct.BackColor = System.Drawing.Color.Black;
      resources.ApplyResources(this.labelProduct, "labelProduct");
      this.labelProduct.ForeColor = System.Drawing.Color.White;
      this.labelProduct.Name = "labelProduct";
      this.labelProduct.Click += new System.EventHandler(this.labelProduct_Click);
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.panelBack);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AboutForm";
      this.panelBack.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion


    #region Public functions
    /// <summary>
    /// Setup background.
    /// </summary>
    /// <param name="FileName">File name.</param>
    public void SetBackground(string FileName)
    {
      //Background
      panelBack.BackColor = Color.Black;

      //Image
      if(FileName != null && FileName != "" &&
         File.Exists(FileName) == true)
      {
        // The image it replaces is released.
        if(panelBack.BackgroundImage != null)
          panelBack.BackgroundImage.Dispose();
        // The file is read fully into memory and decoded from that copy, so the file is not held
        // open while the image is shown. A null, empty or missing path leaves the current
        // background as it is, and the old image is disposed only when a new one loads.
        panelBack.BackgroundImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(FileName)));
      }
    }

    //--------
    /// <summary>
    /// Setup product information.
    /// </summary>
    /// <param name="Name">Product name.</param>
    public void SetProduct(string Name)
    {
      labelProduct.Text = Name;
    }

    /// <summary>
    /// Setup copyright information.
    /// </summary>
    /// <param name="Copyright">Product copyright.</param>
    public void SetCopyright(string Copyright)
    {
      labelCopyright.Text = Copyright;
    }

    /// <summary>
    /// Setup description information.
    /// </summary>
    /// <param name="Description">Product description.</param>
    public void SetDescription(string Description)
    {
      labelInformation.Text = Description;
    }

    //--------
    /// <summary>
    /// Setup dialog caption.
    /// </summary>
    /// <param name="Caption">Caption.</param>
    public void SetCaption(string Caption)
    {
      // Text is the form's own title bar, not one of the labels.
      Text = Caption;
    }
    #endregion //Public functions
    

    //--------
    private void labelProduct_Click(object sender, System.EventArgs e)
    {
    }
  }
}
