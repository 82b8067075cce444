using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils
{
    //==================================
    /// <summary>
    /// Provides a timer.
    /// </summary>
    public sealed class ActionTimer : IDisposable
    {
        /// <summary>
        /// These stay null unless the high-resolution timer library is found, so every use is
        /// guarded by TimerIsEnabled.
        /// </summary>
        private static readonly MethodInfo MethodPauseTimer;
        private static readonly MethodInfo MethodResumeTimer;
        private static readonly MethodInfo MethodStartTimer;
        private static readonly MethodInfo MethodStopTimer;
        private static readonly Object ObjExacticksAccess;
        /// <summary>
        /// Shared by all instances and incremented without locking, so names are distinct only
        /// while timers are created from one thread.
        /// </summary>
        private static long counter = 0;

        /// <summary>
        /// Runs once per process; when the library file is absent, TimerIsEnabled stays false and
        /// every timer method does nothing.
        /// </summary>
        static ActionTimer()
        {
            // torneTec.Common.HRTimer is the high-resolution clock timer.
            // All timekeeping parts are loaded dynamically and only if the library is present.
            if (File.Exists(Application.StartupPath + "\\torneTec.Common.HRTimer.dll"))
            {
                // Loads by assembly name, so the file check above only decides whether loading is
                // attempted.
                Assembly HRTimerAssembly = Assembly.Load("torneTec.Common.HRTimer");
                if (HRTimerAssembly != null)
                {
                    Type HRTimerType = HRTimerAssembly.GetType("torneTec.Common.PerformanceTimer.DsTimer");
                    if (HRTimerType != null)
                    {
                        ActionTimer.MethodStartTimer = HRTimerType.GetMethod("startTimer");
                        ActionTimer.MethodStopTimer = HRTimerType.GetMethod("stopTimer");
                        ActionTimer.MethodPauseTimer = HRTimerType.GetMethod("pauseTimer");
                        ActionTimer.MethodResumeTimer = HRTimerType.GetMethod("resumeTimer");
                        // A single timer object is shared by all ActionTimer instances; each timer
                        // is told apart only by its Name.
                        ActionTimer.ObjExacticksAccess = Activator.CreateInstance(HRTimerType);
                        // Set last, so the timer counts as enabled only after all four methods and
                        // the instance are assigned.
                        ActionTimer.TimerIsEnabled = true;
                    }
                }
            }
        }

        //----------------------------------
        //  constructor for class ActionTimer

        /// <summary>
        /// Provides a timer.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="name">The name.</param>
		public ActionTimer(string prefix, string name)
        {
			// the unique counter keeps timer names distinct, even for equal prefixes and names
            this.Name = string.Format("{3:D10}_{2:D10}_{0}.{1}", prefix, name, ++counter, DateTime.Now.Ticks);
          
            //start immediatly
            this.Start();
        }

        /// <summary>
        /// Gets a value indicating whether the timer is enabled.
        /// </summary>
		public static bool TimerIsEnabled { get; private set; }

        /// <summary>
        /// Gets the namen.
        /// </summary>
        /// <value>
        /// The namen.
        /// </value>
		public String Name { get; private set; }

        /// <summary>
        /// Performs active timer's finalization.
        /// </summary>
        public void Dispose()
        {
			//stop the timer if it´s active
			this.Stop();       
        }

        /// <summary>
        /// Pauses the timer.
        /// </summary>
        public void Pause()
        {
            // Each call passes the timer name as the sole argument; a missing method on the loaded
            // type would make Invoke fail here with a null reference.
            if (ActionTimer.TimerIsEnabled)
            {
                object[] objParams = new object[] { Name };
                ActionTimer.MethodPauseTimer.Invoke(ObjExacticksAccess, objParams);
            }
        }

        /// <summary>
        /// Resumes the timer.
        /// </summary>
		public void Resume()
        {
            if (ActionTimer.TimerIsEnabled)
            {
                object[] objParams = new object[] { Name };
                ActionTimer.MethodResumeTimer.Invoke(ObjExacticksAccess, objParams);
            }
        }

        //-----------------------------
        //  method Start

        /// <summary>
        /// Starts the timer.
        /// </summary>
        public void Start()
        {
            if (ActionTimer.TimerIsEnabled)
            {
                object[] objParams = new Object[] { Name };
                ActionTimer.MethodStartTimer.Invoke(ObjExacticksAccess, objParams);
            }
        }
 
        //------------------------------
        //  method Stop

        /// <summary>
        /// Stops the timer.
        /// </summary>
        public void Stop()
        {
            // Dispose calls this, so a using block brackets the measured action from construction
            // to disposal.
            if (ActionTimer.TimerIsEnabled)
            {
                object[] objParams = new Object[] { Name };
                ActionTimer.MethodStopTimer.Invoke(ObjExacticksAccess, objParams);
            }
        }
    }
}
