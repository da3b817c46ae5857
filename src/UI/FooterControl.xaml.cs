using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Veldevik.Common;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.UI
{
    /// <summary>
    /// Interaction logic for FooterControl.xaml
    /// </summary>
    public partial class FooterControl : UserControl
    {
        public FooterControl()
        {
            InitializeComponent();

            this.ProductNameTextBlock.Text
                = "VeldeVik Studio " + typeof(Consts).Assembly.GetName().Version.ToString(2);

            // The end year comes from the local clock when the control is constructed.
            this.CopyrightTextBlock.Text
                = "Copyright © 2016-" + DateTime.Now.Year.ToString() + " VELDEVIK SOFTWARE PTY LTD";
        }

        private void WebsiteLink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://obvodor.com");
        }
    }
}
