/*
 * Filter resolver whose value is a property of an entity's user customization. The entity is
 * fetched from the system entity space by its configured ID, and the UI factory supplies its
 * customization ID. The property is then read by reflection from the customization in the user
 * entity space. Saves and resets go through UIFactory.ProcessChanges with a one-entry change
 * dictionary. Defaults come from a reflected property on the entity's meta controller. The four
 * dependencies arrive through write-only properties and must be set before any method that uses
 * them runs.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Util;

namespace ElviRa.Web.Filters.Resolvers
{
    public class ChangeEntityResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver, INeedSystemEntitySpace, INeedUserEntitySpace, INeedUIFactory, INeedEntityControllerFactory
    {
        private readonly Configuration _configuration;

        private IEntitySpace _systemEntitySpace;
        private IUIFactory _uiFactory;
        private IEntitySpace _userEntitySpace;
        private IEntityControllerFactory _entityControllerFactory;

        public ChangeEntityResolver(Configuration configuration)
        {
            _configuration = configuration;
        }

        public IEntitySpace SystemEntitySpace
        {
            set { _systemEntitySpace = value; }
        }

        public IUIFactory UIFactory
        {
            set { _uiFactory = value; }
        }

        public IEntitySpace UserEntitySpace
        {
            set { _userEntitySpace = value; }
        }

        public IEntityControllerFactory EntityControllerFactory
        {
            set { _entityControllerFactory = value; }
        }

        public string LoadValue()
        {
            // Stays null when the entity has no customization ID, so that case returns null rather
            // than the default.
            string newValue = null;
            var entity = _systemEntitySpace.Get<IEntity>(_configuration.EntityID);
            var customizationid = _uiFactory.EntityCustomizationId(entity);
            
            if (!string.IsNullOrEmpty(customizationid))
            {
                // Existence is checked in Global.UserEntitySpace, while the customization itself
                // is read from the injected user entity space.
                if (Global.UserEntitySpace.Exists(customizationid))
                {
                    var customization = _userEntitySpace.Get<IEntity>(customizationid);
                    // The property is looked up on the runtime type of the customization. If no
                    // such property exists, newValue stays null and no default is used.
                    PropertyInfo propertyInfo = customization.GetType().GetProperty(_configuration.PropertyName);

                    if (propertyInfo != null)
                    {
                        object valueObj = propertyInfo.GetValue(customization, null);

                        // A null property value falls back to the meta controller default. Any
                        // other value is returned as its ToString text.
                        if (valueObj != null)
                        {
                            newValue = valueObj.ToString();
                        }
                        else
                        {
                            newValue = LoadDefaultValue();
                        }
                    }
                }
                else
                {
                    // The entity has a customization ID but nothing is stored under it yet, so the
                    // default is used.
                    newValue = LoadDefaultValue();
                }
            }

            return newValue;
        }

        public void SaveValue(string value)
        {
            var entity = _systemEntitySpace.Get<IEntity>(_configuration.EntityID);
            ListDictionary changeDictionary = new ListDictionary();

            // The configured property name is the only key, and the value is passed as a string.
            changeDictionary[_configuration.PropertyName] = value;

            _uiFactory.ProcessChanges(entity, changeDictionary);
        }

        public void ResetValue()
        {
            var entity = _systemEntitySpace.Get<IEntity>(_configuration.EntityID);
            ListDictionary changeDictionary = new ListDictionary();
            // A reset is sent as a single "Reset" entry set to true, with no property name.
            changeDictionary["Reset"] = true;
            _uiFactory.ProcessChanges(entity, changeDictionary);
        }

        /// <summary>
        /// Reports a change exactly when a stored customization exists for the entity, whatever its
        /// property values are.
        /// </summary>
        public bool HasChanged()
        {
            var entity = _systemEntitySpace.Get<IEntity>(_configuration.EntityID);
            var customizationId = _uiFactory.EntityCustomizationId(entity);
            if (!string.IsNullOrEmpty(customizationId) && Global.UserEntitySpace.Exists(customizationId))
            {
                return true;
            }

            return false;
        }

        public string LoadCurrentValue()
        {
            // Callers must use LoadValue; this method always throws.
            throw new NotSupportedException();
        }

        public string LoadDefaultValue()
        {
            string defaultValue = null;
            // Without a DefaultPropertyName the default is null, and no entity or controller is
            // fetched.
            if (_configuration.DefaultPropertyName != null)
            {
                var entity = _systemEntitySpace.Get<IEntity>(_configuration.EntityID);
                IMetaController metaController = _entityControllerFactory.GetController(entity);
                // Reflects on the controller's runtime type. A missing property or a null value
                // leaves the default null.
                PropertyInfo propertyInfo = metaController.GetType().GetProperty(_configuration.DefaultPropertyName);

                if (propertyInfo != null)
                {
                    object valueObj = propertyInfo.GetValue(metaController, null);

                    if (valueObj != null)
                    {
                        defaultValue = valueObj.ToString();
                    }
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// This resolver never has a pending value.
        /// </summary>
        public bool HasPending()
        {
            return false;
        }

        public string Name
        {
            get { return _configuration.Name; }
        }

        public bool IsRemovable
        {
            get { return true; }
        }

        public class Configuration
        {
            public string Name { get; set; }
            public string EntityID { get; set; }
            public string PropertyName { get; set; }
            public string DefaultPropertyName { get; set; }
        }
    }
}
