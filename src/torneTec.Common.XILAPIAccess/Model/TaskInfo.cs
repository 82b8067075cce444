namespace torneTec.Common.XILAPIAccess.Model
{
    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Helper class to save raster properties.
    /// </summary>
    public class TaskInfo : ITaskInfo
    {
        private readonly int id;

        private readonly bool isHardwarePolling;

        private readonly bool isTimeBased;

        private readonly string name;

        private readonly double rate;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TaskInfo" /> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="rate">The rate.</param>
        public TaskInfo(int id, string name, double rate, bool isHardwarePolling = false)
        {
            this.name = name;
            this.id = id;
            this.isHardwarePolling = isHardwarePolling;


            // A rate of zero, a negative rate or NaN marks the task as event-based and stores NaN,
            // so Rate is never zero or negative.
            if (rate > 0)
            {
                this.isTimeBased = true;
                this.rate = rate;
            }
            else
            {
                this.isTimeBased = false;
                this.rate = double.NaN;
            }
        }



        /// <summary>
        /// This constructor always creates a task that is not time-based, with Rate set to NaN.
        /// </summary>
        public TaskInfo(int id, string name, bool isHardwarePolling = false)
        {
            this.name = name;
            this.id = id;
            this.isHardwarePolling = isHardwarePolling;
            this.isTimeBased = false;
            this.rate = double.NaN;
        }



        /// <summary>
        /// Gets the raster ID.
        /// </summary>
        public int ID
        {
            get
            {
                return this.id;
            }
        }

        public bool IsHardwarePolling
        {
            get
            {
                return this.isHardwarePolling;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the raster is repeatedly executed.
        /// </summary>
        public bool IsTimeBased
        {
            get
            {
                return this.isTimeBased;
            }
        }

        /// <summary>
        /// Gets the name (e.g. full qualified name).
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the time delay between two iterations.
        /// </summary>
        public double Rate
        {
            get
            {
                return this.rate;
            }
        }
    }
}
