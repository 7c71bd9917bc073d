/*
 * Lets the user enter a license key for the given assembly. A key that passes the helper's check
 * is saved to the helper's license file and closes the dialog, while any other key leaves the
 * dialog open with an error.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ReUsableCode.ProductsHelper;

namespace ReUsableCode.UI
{
    public partial class ProductRegistration : Form
    {
        private Assembly _asmInfo;

        public ProductRegistration(Assembly asmInfo, Products.CompanyProducts product)
        {
            InitializeComponent();
            _asmInfo = asmInfo;
            this.Text = "Register " + product.ToString();
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            // Because of the trim, the key that is checked is the same text that gets saved.
            string license = txtLicense.Text.Trim();

            if (LicenseGeneratorHelper.LicenseGeneratorHelper.HasValidLicense(_asmInfo, license))
            {
                // Written only after validation, so a rejected key never replaces a saved one.
                File.WriteAllText(LicenseGeneratorHelper.LicenseGeneratorHelper.licenseFile, license);
                MessageBox.Show("Thank you for registering.", this.Text);
                this.Close();
            }
            else
            {
                MessageBox.Show("The license key you entered is not valid.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
