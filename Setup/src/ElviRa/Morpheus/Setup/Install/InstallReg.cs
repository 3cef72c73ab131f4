using System;
using ElviRa.Morpheus.Setup.Progress;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Install
{
    public class InstallReg : InstallStep
    {
        #region Fields

        protected readonly string _key;
        protected readonly string _valuename;
        protected readonly object _value;

        protected object _oldvalue;

        #endregion

        #region Constructors

        public InstallReg(string key, string valuename, object value)
        {
            _key = key;
            _valuename = valuename;
            _value = value;
        }

        #endregion
        #region InstallStep implementation

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(String.Format("Set {0}\\{1}", _key, _valuename));
            SetNewValue();
        }

        /// <summary>
        /// Writes to the registry take effect at Execute, so commit has nothing to do beyond the
        /// progress tick.
        /// </summary>
        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            //no-op
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            monitor.Message(String.Format("Restore {0}\\{1}", _key, _valuename));
            RestoreOldValue();
        } 
        
        #endregion

        #region Protected Methods

        protected virtual void SetNewValue()
        {
            // The previous value is kept as the rollback target.
            _oldvalue = Reg.Default.SetValue(_key, _valuename, _value);
        }

        protected virtual void RestoreOldValue()
        {
            // Writes the saved value back; when the value did not exist before, this passes null.
            // The key is then removed if the step left it empty.
            Reg.Default.SetValue(_key, _valuename, _oldvalue);
            Reg.Default.DeleteEmptyKey(_key);
        }   
        
        #endregion
    }

    public class UninstallReg : UninstallStep
    {
        #region Fields

        private string _key;

        private string _valuename;

        #endregion
        #region Constructors

        public UninstallReg(string key)
            : this(key, null)
        {
        }

        public UninstallReg(string key, string valuename)
        {
            _key = key;
            _valuename = valuename;
        } 

        #endregion
        #region UninstallStep implementation

        public override void Execute(ProgressMonitor monitor)
        {
            //registry reads and writes aren't transactional, since they don't (by themselves) write to the file system.
            //Backing up the registry before a change does no good as a rollback operation. You can't do anything useful
            //with an RLG file except look at its key name. And importing the RLG would inject old entries you don't know
            //anything about, if they didn't exist in the first place. So, no transactional rollback for registry ops.
            monitor.StepForward();
            monitor.Message(String.Format("Remove {0}\\{1}", _key, _valuename));
            // A null value name removes the whole key; otherwise only the named value is cleared.
            if (_valuename == null)
            {
                Reg.Default.DeleteKey(_key, true);
            }
            else
            {
                Reg.Default.SetValue(_key, _valuename, null);
                Reg.Default.DeleteEmptyKey(_key);
            }
        }  

        #endregion
    }
}
