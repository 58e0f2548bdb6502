/*
 * Code-behind for the compressor thumbnail control. The constructor queues InitializeComponent on
 * the dispatcher, so the XAML content is built after construction returns rather than during it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ObveVan.DALROTO.ObjectModel.Settings;

namespace ObveVan.DALROTO.Views.Devices.Compressor
{
    /// <summary>
    /// Interaction logic for CompressorThumbnailView.xaml
    /// </summary>
    public partial class CompressorThumbnailView : UserControl
    {
        public CompressorThumbnailView()
        {
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    InitializeComponent();
                }));
        }
    }
}
