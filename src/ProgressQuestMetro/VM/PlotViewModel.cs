/*
 * Plot is a name-and-finished record; PlotViewModel wraps one, writing each change straight into
 * it and then raising PropertyChanged under the matching property name.
 */
namespace ProgressQuestMetro.VM
{
    public class Plot
    {
        public string Name { get; set; }

        public bool IsFinished { get; set; }
    }

    public class PlotViewModel : ViewModelBase
    {
        /// <summary>
        /// Held by reference, so setters also change the Plot the caller passed in.
        /// </summary>
        private readonly Plot m_Plot;

        public PlotViewModel( Plot plot )
        {
            m_Plot = plot;
        }

        public bool IsFinished
        {
            get { return m_Plot.IsFinished; }
            set
            {
                m_Plot.IsFinished = value;
                NotifyPropertyChanged( "IsFinished" );
            }
        }

        public string Name
        {
            get { return m_Plot.Name; }
            set
            {
                m_Plot.Name = value;
                NotifyPropertyChanged( "Name" );
            }
        }
    }
}
