/*
 * A list of inline text elements that notifies bindings when it changes.
 */
using System.Collections.ObjectModel;
using System.Windows.Documents;

namespace CamtasiaBA
{
    public class InlineObservableCollection : ObservableCollection<Inline>
    {
    }
}
