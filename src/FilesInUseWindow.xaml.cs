/*
 * Dialog listing the files that are in use, backed by a FilesInUseViewModel made from the
 * bootstrapper and the file list; once the dialog closes, the caller reads the user's choice
 * through FilesInUseOptionSelected.
 */
using System.Collections.Generic;
using System.Windows;
using CamtasiaBA.Interfaces;
using CamtasiaBA.ViewModel;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for FilesInUseWindow.xaml
    /// </summary>
    public partial class FilesInUseWindow : Window
    {
        private readonly FilesInUseViewModel _viewModel;

        public FilesInUseWindow(ICamtasiaBootstrapperApplication bootstrapper, IList<string> files)
        {
            _viewModel = new FilesInUseViewModel(bootstrapper, files);
            DataContext = _viewModel;
            this.InitializeComponent();
        }

        public FilesInUseOption FilesInUseOptionSelected
        {
            get { return _viewModel.FilesInUseOption; }
        }
    }
}
