/*
 * Sets one registry value with the ability to restore it, and removes keys or values during
 * uninstall. Execute keeps the value it replaced so Rollback can write it back. Both phases follow
 * the write with DeleteEmptyKey on the key.
 */
using System;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {
    public class InstallReg : InstallStep {
        /// <summary>
        /// The constructor overwrites this; when no Reg is passed it stays Reg.Default.
        /// </summary>
        private readonly Reg _reg = Reg.Default;
        private readonly string _key;
        private readonly Func<string> _valuename;
        private readonly Func<object> _value;
        private object _oldvalue;

        /// <summary>
        /// The fixed name and value are wrapped in lambdas so both constructors share one path.
        /// </summary>
        public InstallReg(string key, string valuename, object value, Reg reg = null) : this(key, () => valuename, () => value, reg) { }

        /// <summary>
        /// The delegates are read only when the step runs, so a value produced by an earlier step
        /// can be used.
        /// </summary>
        public InstallReg(string key, Func<string> valuename, Func<object> value, Reg reg = null) {
            _key = key;
            _valuename = valuename;
            _value = value;
            _reg = reg ?? Reg.Default;
        }

        /// <summary>
        /// Evaluated on every read: once for the message and once for the write in Execute, and
        /// again in Rollback.
        /// </summary>
        private string ValueName { get { return _valuename(); } }
        private object Value { get { return _value(); } }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Set " + _key + @"\" + ValueName);
            SetNewValue();
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Restore " + _key + @"\" + ValueName);
            RestoreOldValue();
        }

        private void SetNewValue() {
            // The value being replaced is returned and kept for RestoreOldValue.
            _oldvalue = _reg.SetValue(_key, ValueName, Value);
            _reg.DeleteEmptyKey(_key);

        }
        private void RestoreOldValue() {
            _reg.SetValue(_key, ValueName, _oldvalue);
            _reg.DeleteEmptyKey(_key);
        }
    }

    public class UninstallReg : UninstallStep {
        private string _key;
        private string _valuename;

        public UninstallReg(string key) : this(key, null) {}
        public UninstallReg(string key, string valuename) {
            _key = key;
            _valuename = valuename;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            // With a null value name the message ends in a bare backslash, and the whole key is
            // deleted. Otherwise the value is set to null and DeleteEmptyKey is called on the key.
            monitor.Message("Remove " + _key + "\\" + _valuename);
            if (_valuename == null) {
                Reg.Default.DeleteKey(_key, true);
            } else {
                Reg.Default.SetValue(_key, _valuename, null);
                Reg.Default.DeleteEmptyKey(_key);
            }
        }
    }
}
