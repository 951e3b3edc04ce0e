/*
 * Shows a fixed 400x320 splash panel. On Load it reads an embedded PNG banner into an image, and
 * Paint draws that banner at the origin, then the optional icon, then a gray border. The text
 * property setters store a string and call UpdateValues, which copies every stored string into its
 * label. Link clicks and checkbox clicks are forwarded to public delegate fields. ConfigureTimer
 * wires a caller's timer to fire after DismissTime seconds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace AlraVio
{
   public class RalbeRix : UserControl
   {
      private Image headerBackgroundImage;

      /// <summary>
      /// Kept open beside headerBackgroundImage, and disposed with it in Dispose.
      /// </summary>
      private Stream headerStream;

      private Image applicationIconImage;

      /// <summary>
      /// A public delegate field, not an event. Both link labels route here through
      /// webLink_LinkClicked, so the sender tells the handler which link was clicked.
      /// </summary>
      public LinkLabelLinkClickedEventHandler LinkClicked;

      // This event will be triggered when the user clicks on the checkbox to disable
      // the splash screen.
      public EventHandler DisableSplashScreenClicked;

      private string applicationName;

      private Label label6;

      /// <summary>
      /// These defaults reach the labels only once UpdateValues runs, either in Load or in a
      /// property setter.
      /// </summary>
      private string versionString = "Version 0.0";

      private string copyrightString = "© 2014 Sample Company Ltd.";

      private string sybeDexCopyrightString = "sybeDexCopyrightLbl";

      /// <summary>
      /// Counted in seconds. ConfigureTimer turns it into milliseconds.
      /// </summary>
      private int dismissTime = 3;

      private Label sybeDexCopyrightLbl;

      private Label copyrightStringLbl;

      private Label applicationNameSmallLbl;

      private Label applicationNameLargeLbl;

      private LinkLabel websiteLl;

      private LinkLabel supportLl;

      private Label label1;

      private WelrevexListCheckBox garveRa1;

      /// <summary>
      /// Never visible. Only its Location (37,36) is read, as the spot where Paint draws the icon.
      /// </summary>
      private System.Windows.Forms.PictureBox applicationIconPb;

      private Label allRightsReservedStringLbl;

      private System.ComponentModel.IContainer components = null;

      public RalbeRix()
      {
         InitializeComponent();

      }

      private void RalbeRixUserControl_Paint(object sender, PaintEventArgs e)
      {
         Graphics g = e.Graphics;

         g.DrawImageUnscaled(headerBackgroundImage, 0, 0);

         // The icon is optional, so it is drawn only when one has been set.
         if (applicationIconImage != null)
            g.DrawImageUnscaled(applicationIconImage, applicationIconPb.Location.X, applicationIconPb.Location.Y);

         using (System.Drawing.Pen p1 = new System.Drawing.Pen(Color.Gray, 1.0f))
         {
            // Width and height are cut by one so the right and bottom edges fall inside the
            // control. For 400x320 the border covers pixels 0..399 by 0..319.
            Rectangle rect = new Rectangle(0, 0, this.Size.Width - 1, this.Size.Height - 1);
            g.DrawRectangle(p1, rect);
         }
      }

      private void RalbeRix_Load(object sender, EventArgs e)
      {
         Assembly assy = Assembly.GetAssembly(this.GetType());

         headerStream = assy.GetManifestResourceStream("AlraVio.Resources.splash-screen-banner-no-txt.png");
         // Image.FromStream needs its stream to stay open for as long as the image is used, so
         // headerStream is kept open until Dispose. The resource name must match the embedded
         // resource exactly; otherwise GetManifestResourceStream returns null.
         this.headerBackgroundImage = Image.FromStream(headerStream);

         UpdateValues();   // string texts
      }

      [Browsable(true)]
      [Category("Appearance")]
      [DefaultValue(3)]
      [Description("Number of seconds to show splash screen (default 3 seconds)")]
      public int DismissTime
      {
         get { return this.dismissTime; }
         set { this.dismissTime = value; }
      }

      [Browsable(true)]
      [Category("Appearance")]
      [Description("Application Icon")]
      public Image ApplicationIconImage
      {
         get { return this.applicationIconImage; }
         set
         {
            this.applicationIconImage = value;
            // With no icon, x 34 lines the large name up with the other labels at x 34. With an
            // icon, x 95 clears the 32-pixel icon drawn at x 37.
            if (this.applicationIconImage == null)
               this.applicationNameLargeLbl.Location = new System.Drawing.Point(34, 53);
            else
               this.applicationNameLargeLbl.Location = new System.Drawing.Point(95, 53);
            // The icon is painted by hand rather than shown in the picture box, so a repaint is
            // needed to show the change.
            this.Invalidate();
         }
      }

      [Browsable(true)]
      [Category("Appearance")]
      [DefaultValue("Application Name")]
      [Description("Name of application")]
      public string ApplicationName
      {
         get { return this.applicationName; }
         set
         {
            this.applicationName = value;
            // Rewrites all four text labels, not only the name.
            UpdateValues();
         }
      }

      [Browsable(true)]
      [Category("Appearance")]
      [DefaultValue("Version 0.0")]
      [Description("Version string of application")]
      public string VersionString
      {
         get { return this.versionString; }
         set
         {
            this.versionString = value;
            UpdateValues();
         }
      }

      [Browsable(true)]
      [Category("Appearance")]
      [DefaultValue("© 2014 Sample Company Ltd.")]
      [Description("Copyright String of application")]
      public string CopyrightString
      {
         get { return this.copyrightString; }
         set
         {
            this.copyrightString = value;
            UpdateValues();
         }
      }

      [Browsable(true)]
      [Category("Appearance")]
      [DefaultValue("Version 0.0")]
      [Description("Version string of application")]
      public string SybeDexCopyrightString
      {
         get { return this.sybeDexCopyrightString; }
         set
         {
            this.sybeDexCopyrightString = value;
            UpdateValues();
         }
      }

      /// <summary>
      /// Gets/Sets the state of whether splashscreen is to be shown again. This property
      ///  is also used to expose the state of the checkbox enclosed in this control.
      /// </summary>
      [Browsable(true)]
      [Category("Appearance")]
      [Description("Checked")]
      public Boolean Checked
      {
         // Stores nothing of its own. The state lives in the embedded checkbox.
         get { return this.garveRa1.Checked; }
         set
         {
            this.garveRa1.Checked = value;
            Invalidate();
         }
      }

      private void UpdateValues()
      {
         // The small label shows the application name and the version string.
         this.applicationNameSmallLbl.Text = this.applicationName + ", " + this.versionString;
         this.applicationNameLargeLbl.Text = this.applicationName;
         this.copyrightStringLbl.Text = this.copyrightString;
         this.sybeDexCopyrightLbl.Text = sybeDexCopyrightString;
      }

      public void ConfigureTimer(Timer timer, EventHandler eventHandler)
      {
         //Configure the timer to fire after DismissTime seconds
         timer.Tick += eventHandler;
         // The default of 3 gives 3000 ms. A value of zero or less is rejected by Timer.Interval.
         // Each call adds the handler again, and the timer keeps ticking until the caller stops
         // it.
         timer.Interval = this.DismissTime * 1000;
         timer.Start();
      }

      private void webLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         // The field is null when nobody has assigned a handler.
         if (LinkClicked != null)
         {
            LinkClicked(sender, e);
         }
      }

      private void garveRa1_Click(object sender, EventArgs e)
      {
         // The field may be unassigned, so it is checked before being invoked.
         if (DisableSplashScreenClicked != null)
         {
            DisableSplashScreenClicked(sender, e);
         }
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         // The image is disposed before the stream that backs it.
         if (disposing && (headerBackgroundImage != null))
         {
            headerBackgroundImage.Dispose();
            headerStream.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Lays out every child at fixed pixel positions, and hooks up Load, Paint and the click
      /// handlers that the methods above rely on.
      /// </summary>
      private void InitializeComponent()
      {
         this.label6 = new System.Windows.Forms.Label();
         this.sybeDexCopyrightLbl = new System.Windows.Forms.Label();
         this.copyrightStringLbl = new System.Windows.Forms.Label();
         this.applicationNameSmallLbl = new System.Windows.Forms.Label();
         this.applicationNameLargeLbl = new System.Windows.Forms.Label();
         this.websiteLl = new System.Windows.Forms.LinkLabel();
         this.supportLl = new System.Windows.Forms.LinkLabel();
         this.label1 = new System.Windows.Forms.Label();
         this.applicationIconPb = new System.Windows.Forms.PictureBox();
         this.allRightsReservedStringLbl = new System.Windows.Forms.Label();
         this.garveRa1 = new AlraVio.WelrevexListCheckBox();
         ((System.ComponentModel.ISupportInitialize)(this.applicationIconPb)).BeginInit();
         this.SuspendLayout();
         // 
         // label6
         // 
         this.label6.AutoSize = true;
         this.label6.Font = new System.Drawing.Font("Arial", 9F);
         this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(111)))), ((int)(((byte)(112)))));
         this.label6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.label6.Location = new System.Drawing.Point(34, 204);
         this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.label6.Name = "label6";
         this.label6.Size = new System.Drawing.Size(55, 15);
         this.label6.TabIndex = 14;
         this.label6.Text = "Website:";
         // 
         // sybeDexCopyrightLbl
         // 
         this.sybeDexCopyrightLbl.AutoSize = true;
         this.sybeDexCopyrightLbl.Font = new System.Drawing.Font("Arial", 9F);
         this.sybeDexCopyrightLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(111)))), ((int)(((byte)(112)))));
         this.sybeDexCopyrightLbl.Location = new System.Drawing.Point(34, 174);
         this.sybeDexCopyrightLbl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.sybeDexCopyrightLbl.Name = "sybeDexCopyrightLbl";
         this.sybeDexCopyrightLbl.Size = new System.Drawing.Size(121, 15);
         this.sybeDexCopyrightLbl.TabIndex = 12;
         this.sybeDexCopyrightLbl.Text = "Non-Sample Company copyright";
         // 
         // copyrightStringLbl
         // 
         this.copyrightStringLbl.AutoSize = true;
         this.copyrightStringLbl.Font = new System.Drawing.Font("Arial", 9F);
         this.copyrightStringLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(111)))), ((int)(((byte)(112)))));
         this.copyrightStringLbl.Location = new System.Drawing.Point(34, 131);
         this.copyrightStringLbl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.copyrightStringLbl.Name = "copyrightStringLbl";
         this.copyrightStringLbl.Size = new System.Drawing.Size(277, 15);
         this.copyrightStringLbl.TabIndex = 11;
         this.copyrightStringLbl.Text = "Copyrighted 2014 Sample Company Ltd.";
         // 
         // applicationNameSmallLbl
         // 
         this.applicationNameSmallLbl.AutoSize = true;
         this.applicationNameSmallLbl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.applicationNameSmallLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(111)))), ((int)(((byte)(112)))));
         this.applicationNameSmallLbl.Location = new System.Drawing.Point(34, 107);
         this.applicationNameSmallLbl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.applicationNameSmallLbl.Name = "applicationNameSmallLbl";
         this.applicationNameSmallLbl.Size = new System.Drawing.Size(171, 15);
         this.applicationNameSmallLbl.TabIndex = 10;
         this.applicationNameSmallLbl.Text = "Application Name, Version 1.0";
         // 
         // applicationNameLargeLbl
         // 
         this.applicationNameLargeLbl.AutoSize = true;
         this.applicationNameLargeLbl.BackColor = System.Drawing.Color.Transparent;
         this.applicationNameLargeLbl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.applicationNameLargeLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(111)))), ((int)(((byte)(112)))));
         this.applicationNameLargeLbl.Location = new System.Drawing.Point(95, 50);
         this.applicationNameLargeLbl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.applicationNameLargeLbl.Name = "applicationNameLargeLbl";
         this.applicationNameLargeLbl.Size = new System.Drawing.Size(132, 18);
         this.applicationNameLargeLbl.TabIndex = 9;
         this.applicationNameLargeLbl.Text = "Application Name";
         // 
         // websiteLl
         // 
         this.websiteLl.AutoSize = true;
         this.websiteLl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.websiteLl.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
         this.websiteLl.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(178)))), ((int)(((byte)(169)))));
         this.websiteLl.Location = new System.Drawing.Point(93, 204);
         this.websiteLl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.websiteLl.Name = "websiteLl";
         this.websiteLl.Size = new System.Drawing.Size(155, 15);
         this.websiteLl.TabIndex = 16;
         this.websiteLl.TabStop = true;
         this.websiteLl.Text = "www.samplecompany.example";
         this.websiteLl.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(37)))), ((int)(((byte)(133)))));
         this.websiteLl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.webLink_LinkClicked);
         // 
         // supportLl
         // 
         this.supportLl.AutoSize = true;
         this.supportLl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.supportLl.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
         this.supportLl.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(178)))), ((int)(((byte)(169)))));
         this.supportLl.Location = new System.Drawing.Point(93, 235);
         this.supportLl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.supportLl.Name = "supportLl";
         this.supportLl.Size = new System.Drawing.Size(171, 15);
         this.supportLl.TabIndex = 18;
         this.supportLl.TabStop = true;
         this.supportLl.Text = "support.samplecompany.example";
         this.supportLl.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(37)))), ((int)(((byte)(133)))));
         this.supportLl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.webLink_LinkClicked);
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Font = new System.Drawing.Font("Arial", 9F);
         this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(111)))), ((int)(((byte)(112)))));
         this.label1.Location = new System.Drawing.Point(34, 235);
         this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(53, 15);
         this.label1.TabIndex = 17;
         this.label1.Text = "Support:";
         this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // applicationIconPb
         // 
         this.applicationIconPb.Location = new System.Drawing.Point(37, 36);
         this.applicationIconPb.Name = "applicationIconPb";
         this.applicationIconPb.Size = new System.Drawing.Size(32, 32);
         this.applicationIconPb.TabIndex = 20;
         this.applicationIconPb.TabStop = false;
         this.applicationIconPb.Visible = false;
         // 
         // allRightsReservedStringLbl
         // 
         this.allRightsReservedStringLbl.AutoSize = true;
         this.allRightsReservedStringLbl.Font = new System.Drawing.Font("Arial", 9F);
         this.allRightsReservedStringLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(111)))), ((int)(((byte)(112)))));
         this.allRightsReservedStringLbl.Location = new System.Drawing.Point(34, 146);
         this.allRightsReservedStringLbl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.allRightsReservedStringLbl.Name = "allRightsReservedStringLbl";
         this.allRightsReservedStringLbl.Size = new System.Drawing.Size(108, 15);
         this.allRightsReservedStringLbl.TabIndex = 21;
         this.allRightsReservedStringLbl.Text = "All rights reserved.";
         // 
         // garveRa1
         // 
         this.garveRa1.AutoSize = true;
         this.garveRa1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.garveRa1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(111)))), ((int)(((byte)(112)))));
         this.garveRa1.Location = new System.Drawing.Point(37, 279);
         this.garveRa1.Name = "garveRa1";
         this.garveRa1.Size = new System.Drawing.Size(159, 19);
         this.garveRa1.TabIndex = 19;
         this.garveRa1.Text = "  Disable Splash Screen";
         this.garveRa1.UseVisualStyleBackColor = true;
         this.garveRa1.Click += new System.EventHandler(this.garveRa1_Click);
         // 
         // RalbeRix
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.Color.White;
         this.Controls.Add(this.allRightsReservedStringLbl);
         this.Controls.Add(this.applicationIconPb);
         this.Controls.Add(this.garveRa1);
         this.Controls.Add(this.supportLl);
         this.Controls.Add(this.label1);
         this.Controls.Add(this.websiteLl);
         this.Controls.Add(this.label6);
         this.Controls.Add(this.sybeDexCopyrightLbl);
         this.Controls.Add(this.copyrightStringLbl);
         this.Controls.Add(this.applicationNameSmallLbl);
         this.Controls.Add(this.applicationNameLargeLbl);
         this.Font = new System.Drawing.Font("Arial", 11F);
         this.Margin = new System.Windows.Forms.Padding(4);
         this.Name = "RalbeRix";
         this.Size = new System.Drawing.Size(400, 320);
         this.Load += new System.EventHandler(this.RalbeRix_Load);
         this.Paint += new System.Windows.Forms.PaintEventHandler(this.RalbeRixUserControl_Paint);
         ((System.ComponentModel.ISupportInitialize)(this.applicationIconPb)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
   }
}
