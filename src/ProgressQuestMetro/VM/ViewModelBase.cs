/*
 * Base for the view models: one PropertyChanged event and a helper that raises it for a given
 * property name.
 */
using System.ComponentModel;

namespace ProgressQuestMetro.VM
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged( string property )
        {
            // Copying to a local first means a handler removed between the check and the call
            // cannot make the invocation hit null.
            var ev = PropertyChanged;
            if( ev != null )
            {
                ev( this, new PropertyChangedEventArgs( property ) );
            }
        }
    }
}
