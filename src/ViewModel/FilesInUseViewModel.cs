/*
 * Backs the files-in-use dialog. It builds the list of files to show from the list passed to the
 * constructor and exposes the user's FilesInUseOption choice. OK and Cancel close the dialog by
 * setting DialogResult, with Cancel first asking the bootstrapper.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;
using CamtasiaBA.Interfaces;

namespace CamtasiaBA.ViewModel
{
    public class FilesInUseViewModel : ViewModelBase
    {
        protected ICamtasiaBootstrapperApplication _bootstrapper;

        public FilesInUseViewModel(ICamtasiaBootstrapperApplication bootstrapper, IList<string> files)
        {
            _bootstrapper = bootstrapper;
            FilesInUse = new ObservableCollection<string>();
            // Only odd indices are taken. For example, ["a","b","c","d"] yields "b" and "d". An
            // empty list or a one-entry list yields an empty collection.
            for (int i = 1; i < files.Count; i += 2)
            {
                FilesInUse.Add(files[i]);
            }
        }

       public ObservableCollection<string> FilesInUse { get; set; }

       public bool? DialogResult
       {
           get { return this._dialogResult; }
           set { SetProperty(ref this._dialogResult, value, () => this.DialogResult); }
       }
       bool? _dialogResult;

        public FilesInUseOption FilesInUseOption
        {
            get { return _filesInUseOption; }
            set { SetProperty(ref _filesInUseOption, value, () => FilesInUseOption); }
        }
        FilesInUseOption _filesInUseOption;


        void OK()
        {
            this.DialogResult = true;
        }
        public ICommand OKCommand
        {
            get { return this._okCommand ?? (this._okCommand = new RelayCommand(OK, () => true)); }
        }
        ICommand _okCommand;


        void Cancel()
        {
            // DialogResult becomes false only when the bootstrapper's Cancel returns true;
            // otherwise it is left unchanged.
            if (_bootstrapper.Cancel())
            {
                this.DialogResult = false;
            }

        }
        public ICommand CancelCommand
        {
            get { return this._cancelCommand ?? (this._cancelCommand = new RelayCommand(Cancel, () => true)); }
        }
        ICommand _cancelCommand;

    }
}
