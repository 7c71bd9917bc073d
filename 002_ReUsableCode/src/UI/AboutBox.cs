/*
 * Fills an About dialog from the custom attributes of an assembly handed in by the caller, not
 * necessarily the running program. The constructor lays out the controls, stores the assembly in
 * _asmInfo, and only then reads each attribute through a private property, so every accessor
 * depends on that field being set first.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ReUsableCode.UI
{
    public partial class AboutBox : Form
    {
        private Assembly _asmInfo;

        public AboutBox(Assembly asmInfo)
        {
            InitializeComponent();
            _asmInfo = asmInfo;
            this.Text = "About " + AssemblyTitle;
            this.lblProductName.Text = AssemblyProduct;
            // The version is taken from the assembly name rather than from an attribute, so it
            // does not depend on any version attribute being present.
            this.lblVersion.Text = "Version " + _asmInfo.GetName().Version.ToString();
            this.lblCopyright.Text = AssemblyCopyright;
            this.lblCompanyName.Text = AssemblyCompany;
            this.txtDescription.Text = AssemblyDescription;
        }

        #region Assembly Attribute Accessors

        /// <summary>
        /// Falls back to the assembly's file name when the title attribute is missing or empty; for
        /// example, a location ending in Tool.exe with no title gives "Tool".
        /// </summary>
        private string AssemblyTitle
        {
            get
            {
                AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(_asmInfo, typeof(AssemblyTitleAttribute));
                if (title != null && title.Title != string.Empty)
                    return title.Title;
                return System.IO.Path.GetFileNameWithoutExtension(_asmInfo.Location);
            }
        }

        /// <summary>
        /// When the attribute is absent, a blank attribute stands in so the label gets an empty
        /// string; the three accessors below use the same pattern.
        /// </summary>
        private string AssemblyProduct
        {
            get { return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(_asmInfo, typeof(AssemblyProductAttribute)) ?? new AssemblyProductAttribute("")).Product; }
        }

        private string AssemblyCopyright
        {
            get { return ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(_asmInfo, typeof(AssemblyCopyrightAttribute)) ?? new AssemblyCopyrightAttribute("")).Copyright; }
        }

        private string AssemblyCompany
        {
            get { return ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(_asmInfo, typeof(AssemblyCompanyAttribute)) ?? new AssemblyCompanyAttribute("")).Company; }
        }

        private string AssemblyDescription
        {
            get { return ((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(_asmInfo, typeof(AssemblyDescriptionAttribute)) ?? new AssemblyDescriptionAttribute("")).Description; }
        }

        #endregion

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
