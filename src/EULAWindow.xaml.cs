using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Diagnostics;
using System.IO;

namespace CamtasiaBA
{
    /// <summary>
    /// Interaction logic for EULAWindow.xaml
    /// </summary>
    public partial class EulaWindow : Window
    {
        #region CONSTRUCTOR

        public EulaWindow()
        {
            this.InitializeComponent();

            // here we will manually load the rich text directly from the EULA resource.
            TextRange textRange = new TextRange(
                this.EulaRichTextBox.Document.ContentStart,
                this.EulaRichTextBox.Document.ContentEnd
            );
            // The RTF resource string is written into a memory stream because TextRange.Load needs
            // a stream, not a string.
            using (MemoryStream ms = new MemoryStream())
            {
                using (StreamWriter sw = new StreamWriter(ms))
                {
                    sw.Write(CamtasiaBA.Properties.Resources.ObsaDex_Camtasia_Studio_EULA);
                    // Flush pushes the writer's buffered text into the stream; without it the
                    // stream may be empty or cut short.
                    sw.Flush();
                    // Rewind to the start, or Load would begin reading at the end and load
                    // nothing.
                    ms.Seek(0, SeekOrigin.Begin);
                    textRange.Load(ms, DataFormats.Rtf);
                }
            }

            // handle web requests from EULA
            this.EulaRichTextBox.AddHandler(Hyperlink.RequestNavigateEvent, new RoutedEventHandler(this.HandleRequestNavigate));
        }

        // Hyperlink navigation request event handler.
        private void HandleRequestNavigate(object sender, RoutedEventArgs args)
        {
            // filter out if the the request was not a RequestNavigateEventArgs
            if (args is RequestNavigateEventArgs)
            {
                // process the request
                RequestNavigateEventArgs navigateArgs = args as RequestNavigateEventArgs;
                // The URI is handed to the shell, so it opens in the user's default browser.
                Process.Start(navigateArgs.Uri.ToString());
            }
        }
        #endregion
    }
}
