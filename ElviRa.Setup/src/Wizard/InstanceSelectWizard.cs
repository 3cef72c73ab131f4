/*
 * Wizard page for uninstall or upgrade that picks which installed instance to act on. PreActivate
 * skips the page when exactly one instance exists, selecting it directly, and throws when there is
 * none. The list holds InstanceSelection items built from each instance's name, version and
 * product; they compare by name only, so ActivateForm can reselect the context's instance by
 * building a fresh item. Proceeding blocks upgrades from releases below the minimum, or from
 * products the new product cannot upgrade from, unless ForceDowngrade is set.
 */
using System;
using System.Linq;
using ElviRa.Setup.Configuration;
using ElviRa.Setup.Install;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Wizard
{
    public class InstanceSelectWizard : BaseWizard
    {
        private readonly ISetupContext _ctx;
	
        public InstanceSelectWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo)
        {
            _ctx = ctx;
        }

        protected SelectListForm Form
        {
            get { return (SelectListForm)_window; }
        }

        /// <summary>
        /// For a fresh install the page is skipped without touching the context's instance.
        /// </summary>
        public override bool PreActivate()
        {
            if (_ctx.DoUninstall || _ctx.DoUpgrade)
            {
                if (_ctx.InstalledInstanceCount > 1)
                    return true;

                if (_ctx.InstalledInstanceCount == 1)
                {
                    _ctx.Instance = _ctx.InstalledInstances[0];
                }
                else
                {
                    throw new ApplicationException("No instances installed.");
                }
            }
            return false;
        }

        protected override BaseForm CreateForm()
        {
            var form = new SelectListForm(_forminfo);
            form.HeaderText = "Select from these installed instances:";
            foreach (string instance in _ctx.InstalledInstances)
            {
                form.Items.Add(new InstanceSelection(instance, _ctx.GetInstanceVersion(instance), _ctx.GetInstanceProduct(instance)));
            }
            return form;
        }

        protected override void ActivateForm()
        {
            string instance = _ctx.Instance;
            // A freshly built item equals the listed one because Equals compares names, so
            // SelectListForm's IndexOf finds it; null clears the selection.
            Form.SelectedItem = instance == null ? null :
                new InstanceSelection(instance, _ctx.GetInstanceVersion(instance), _ctx.GetInstanceProduct(instance));
        }

        public override bool Proceeding(out string message)
        {
            if (Form.SelectedItem == null)
            {
                message = "Please choose an installed instance.";
                return false;
            }

            var selection = (InstanceSelection)Form.SelectedItem;
            
            if (!_ctx.ForceDowngrade)
            {
                // Example: selecting release 2.0 when MinimumUpgradeFromVersion is 3.1 gives the
                // unsupported-release message.
                if (_ctx.DoUpgrade && selection.Version < _ctx.MinimumUpgradeFromVersion)
                {
                    message = String.Format("Upgrading from release {0} is not supported.  Please first upgrade to release {1}.",
                                            selection.Version, _ctx.MinimumUpgradeFromVersion);
                    return false;
                }
                // A matching product passes without calling CanUpgradeFrom. A different product
                // passes only if the new product accepts it as an upgrade source.
                if (_ctx.DoUpgrade && selection.Product != _ctx.NewProduct && !_ctx.NewProduct.CanUpgradeFrom(selection.Product))
                {
                    message = String.Format("Downgrade from {0} to {1} is not supported.",
                                            selection.Product, _ctx.NewProduct);
                    return false;
                }
            }
            message = null;
            return true;
        }

        public override void Proceeded()
        {
            _ctx.Instance = ((InstanceSelection)Form.SelectedItem).Name;
        }

        /// <summary>
        /// List entry for one installed instance; SelectListForm holds these as its items.
        /// </summary>
        private class InstanceSelection
        {
            private readonly string _instancename;
            private readonly string _version;
            private readonly Product _product;
            
            public InstanceSelection(string instancename, string version, Product product)
            {
                _instancename = instancename;
                _version = version;
                _product = product;
            }

            public override string ToString()
            {
                // The format indices put the product before the version, giving "name (product -
                // version)".
                return String.Format("{0} ({2} - {1})", _instancename, _version, _product);
            }

            public string Name
            {
                get { return _instancename; }
            }

            public Version Version
            {
                get
                {
                    // The version is parsed from the stored string on every read; a string that is
                    // not a valid version makes the Version constructor throw.
                    return new Version(_version);
                }
            }

            public Product Product
            {
                get { return _product; }
            }

            /// <summary>
            /// Equality and the hash use only the instance name, so version and product are ignored
            /// when matching entries.
            /// </summary>
            public override bool Equals(object obj)
            {
                InstanceSelection sel = obj as InstanceSelection;
                return sel != null && _instancename == sel._instancename;
            }

            public override int GetHashCode()
            {
                return _instancename.GetHashCode();
            }
        }

    }
}
