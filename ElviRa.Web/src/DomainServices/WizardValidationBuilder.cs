/*
 * Builds the budget wizard's field definitions: labels, required flags, named checks with
 * localized error messages, option lists and default choices. GetBudgetWizardValidation resolves
 * every label, message and option text through the injected localizer each time it is called. It
 * declares the fixed fields in one dictionary initializer, then adds the program field whose
 * options come from the programs argument. ValidatedField and ListValue are plain property holders
 * that carry this data.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices {
    /// <summary>
    /// Holds no state besides the localizer. Each call builds new dictionaries and lists, so a
    /// caller can change the returned map without affecting later calls.
    /// </summary>
    public class WizardValidationBuilder : IWizardValidationBuilder {
        private readonly ILocalizer _localizer;

        /// <summary>
        /// The localizer is only stored here. Nothing is resolved until GetBudgetWizardValidation
        /// runs.
        /// </summary>
        public WizardValidationBuilder(ILocalizer localizer) {
            _localizer = localizer;
        }

        /// <summary>
        /// Returns a field-name-to-definition map serialized for the budget wizard client. Each
        /// validationErrors key matches a validation name, or the shared required key used when
        /// isRequired is true.
        /// </summary>
        public object GetBudgetWizardValidation(IList<Program> programs) {
            // This key pairs the required-field message with isRequired. It has no entry in the
            // validations dictionary.
            const string requiredValErrKey = "isDefaultRequiredValue";

            // Entries in the validations maps all have null values, so each key is just the name
            // of a check. Three fields (currency, otherCurrency, budgetByUnit) never set
            // validations, which leaves it null. Only budgetByUnit sets isVisible, from the
            // BudgetBySwag feature check. Every other field keeps the bool default of false.
            // Strategy sets defaultListValue to null, so none of its two options is preselected.
            // Duration's default, Sprints.ToString(), is the same as the value of its third
            // option.
            var fieldValidations = new Dictionary<string, ValidatedField> {
                {"name", new ValidatedField {
                        isRequired = true,
                        label = _localizer.Resolve("BudgetWizard'Label'Name"),
                        validations = new Dictionary<string, object>(),
                        validationErrors = new Dictionary<string, string>() { { requiredValErrKey , _localizer.Resolve("BudgetWizard'Name'IsRequired") } }
                    }
                },
                {"beginDate", new ValidatedField {
                        isRequired = true,
                        label = _localizer.Resolve("BudgetWizard'Label'BeginDate"),
                        validations = new Dictionary<string, object>{ {"isValidDate", null } },
                        validationErrors = new Dictionary<string, string> { 
                            { requiredValErrKey, _localizer.Resolve("BudgetWizard'BeginDate'IsRequired") }, 
                            { "isValidDate", _localizer.Resolve("BudgetWizard'BeginDate'ShouldBeValidDate") } 
                        }
                    } 
                },
                {"endDate",  new ValidatedField {
                        isRequired = true,
                        label = _localizer.Resolve("BudgetWizard'Label'EndDate"),
                        validations = new Dictionary<string, object>{ {"isValidDate", null } },
                        validationErrors = new Dictionary<string, string> { 
                            { requiredValErrKey, _localizer.Resolve("BudgetWizard'EndDate'IsRequired") }, 
                            { "isValidDate", _localizer.Resolve("BudgetWizard'EndDate'ShouldBeValidDate") } 
                        }
                    }
                },
                { "duration",  new ValidatedField {
                        isRequired = true,
                        label = _localizer.Resolve("BudgetWizard'Label'Duration"),
                        defaultListValue = Duration.Unit.Sprints.ToString(),
                        listValues = new [] { 
                            new ListValue {value = Duration.Unit.Days.ToString(), displayValue = _localizer.Resolve("DurationUnits'Plural'" + Duration.Unit.Days)},
                            new ListValue {value = Duration.Unit.Weeks.ToString(), displayValue = _localizer.Resolve("DurationUnits'Plural'" + Duration.Unit.Weeks)},
                            new ListValue {value = Duration.Unit.Sprints.ToString(), displayValue = _localizer.Resolve("DurationUnits'Plural'" + Duration.Unit.Sprints)},
                        },
                        validations = new Dictionary<string, object> { { "isNumeric", null } },
                        validationErrors = new Dictionary<string, string> { 
                            { "isNumeric", _localizer.Resolve("BudgetWizard'Duration'ShouldBeNumeric") }, 
                            { requiredValErrKey, _localizer.Resolve("BudgetWizard'Duration'IsRequired")}
                        }
                    }
                },
                { "amount",  new ValidatedField {
                        label = _localizer.Resolve("BudgetWizard'Label'Amount"),
                        defaultListValue = BudgetAmountType.Points.ToString(),
                        listValues = new [] { 
                            new ListValue {value = BudgetAmountType.Points.ToString(), displayValue = _localizer.Resolve("Unit'Budget'Size'Long")},
                            new ListValue {value = BudgetAmountType.Swag.ToString(), displayValue = _localizer.Resolve("Unit'Budget'Size'Swag")},
                            new ListValue {value = BudgetAmountType.Percentage.ToString(), displayValue = _localizer.Resolve("Budget'AmountType'Percentage")},
                            new ListValue {value = BudgetAmountType.Currency.ToString(), displayValue = _localizer.Resolve("BudgetWizard'Label'Currency")},
                        },
                        validations = new Dictionary<string, object> { { "isNumericOrEmpty", null } },
                        validationErrors = new Dictionary<string, string> { { "isNumericOrEmpty", _localizer.Resolve("BudgetWizard'Amount'ShouldBeNumeric") } }
                    }
                },
                { "currency",  new ValidatedField {
                        label = _localizer.Resolve("BudgetWizard'Label'Currency"),
                        defaultListValue = _localizer.Resolve("BudgetWizard'Default'Currency"),
                        listValues = new [] { 
                            new ListValue {value = _localizer.Resolve("BudgetWizard'Currency'1"), displayValue = _localizer.Resolve("BudgetWizard'Currency'1")},
                            new ListValue {value = _localizer.Resolve("BudgetWizard'Currency'2"), displayValue = _localizer.Resolve("BudgetWizard'Currency'2")},
                            new ListValue {value = _localizer.Resolve("BudgetWizard'Currency'3"), displayValue = _localizer.Resolve("BudgetWizard'Currency'3")},
                            new ListValue {value = _localizer.Resolve("BudgetWizard'Currency'4"), displayValue = _localizer.Resolve("BudgetWizard'Currency'4")},
                            new ListValue {value = _localizer.Resolve("BudgetWizard'Currency'5"), displayValue = _localizer.Resolve("BudgetWizard'Currency'5")},
                        },
                    }
                },
                { "otherCurrency",  new ValidatedField {
                        label = _localizer.Resolve("BudgetWizard'Label'OtherCurrency"),
                        isRequired = true,
                        validationErrors = new Dictionary<string, string> { { requiredValErrKey, _localizer.Resolve("BudgetWizard'OtherCurrency'IsRequired") } },
                    }
                },
                { "blendedRate",  new ValidatedField {
                        isRequired = true,
                        label = _localizer.Resolve("BudgetWizard'Label'BlendedRate"),
                        validations = new Dictionary<string, object>{ { "isNumericOrEmpty", null } },
                        validationErrors = new Dictionary<string, string> { 
                            { "isNumericOrEmpty", _localizer.Resolve("BudgetWizard'BlendedRate'ShouldBeNumeric") }, 
                            { requiredValErrKey, _localizer.Resolve("BudgetWizard'BlendedRate'IsRequired") }
                        },
                    }
                },
                { "budgetByUnit",  new ValidatedField {
                        label = _localizer.Resolve("BudgetWizard'Label'BudgetByUnit"),
                        defaultListValue = BudgetUnitOfMeasure.Points.ToString(),
                        isVisible = "BudgetBySwag".IsFeatureVisible(),
                        listValues = new [] { 
                            new ListValue {value = BudgetUnitOfMeasure.Points.ToString(), displayValue = _localizer.Resolve("Unit'Budget'Size'Long")},
                            new ListValue {value = BudgetUnitOfMeasure.Swag.ToString(), displayValue = _localizer.Resolve("Unit'Budget'Size'Swag")},
                        },
                    }
                },
                {"strategy", new ValidatedField {
                        validations = new Dictionary<string, object>(),
                        validationErrors = new Dictionary<string, string>() { { requiredValErrKey , _localizer.Resolve("BudgetWizard'Strategy'IsRequired") } }, 
                        label = _localizer.Resolve("BudgetWizard'Label'StrategySelector"),
                        listValues = new [] { 
                            new ListValue {value = BudgetAllocationStrategy.Scope.ToString(), displayValue = _localizer.Resolve("Budget'AllocationStrategy'Scope")},
                            new ListValue {value = BudgetAllocationStrategy.StrategicTheme.ToString(), displayValue = _localizer.Resolve("Budget'AllocationStrategy'StrategicTheme")},
                        },
                        defaultListValue = null,
                        isRequired = true
                    } 
                }
            };

            // The program field is optional and defaults to the blank entry.
            var programsField = new ValidatedField { label = _localizer.Resolve("BudgetWizard'Label'Program"), defaultListValue = ""};

            // A leading blank option lets no program be chosen. An empty program list leaves just
            // this option.
            var programListValues = new List<ListValue> { new ListValue { value = "", displayValue = ""  }};
            // Each program becomes an option whose value is its Oid and whose text is its Name, in
            // input order. For example, two programs give three options: the blank one first, then
            // the two programs. A null programs list makes Select throw.
            programListValues.AddRange(programs.Select(program => new ListValue { value = program.Oid, displayValue = program.Name }).ToList());

            // The list is stored through the IEnumerable-typed property. It is not copied.
            programsField.listValues = programListValues;

            // This is added after the initializer because its options depend on the programs
            // passed in.
            fieldValidations.Add("program", programsField);

            // The map holds eleven entries: ten from the initializer plus program. It is returned
            // as object, so callers see only the runtime type.
            return fieldValidations;
        }
    }

    /// <summary>
    /// Describes one wizard field. Any property this builder leaves unset keeps its default: null
    /// for references and false for bools.
    /// </summary>
    public class ValidatedField {
        public string label { get; set; }
        /// <summary>
        /// When true, the field's validationErrors carries its message under the shared
        /// isDefaultRequiredValue key, which has no entry in validations.
        /// </summary>
        public bool isRequired { get; set; }
        /// <summary>
        /// Keys are check names such as isValidDate, isNumeric or isNumericOrEmpty. The values
        /// carry nothing here, since every value is set to null.
        /// </summary>
        public IDictionary<string, object> validations { get; set; }
        /// <summary>
        /// Each key is either a name from validations or the shared required key. Amount has only a
        /// check message and no required one. OtherCurrency has only a required message and no
        /// checks.
        /// </summary>
        public IDictionary<string, string> validationErrors { get; set; }
        /// <summary>
        /// The options offered for a list field. Only duration, amount, currency, budgetByUnit,
        /// strategy and program set this.
        /// </summary>
        public IEnumerable<ListValue> listValues { get; set; }
        /// <summary>
        /// No field built in this file assigns defaultValue. Defaults are given through
        /// defaultListValue instead.
        /// </summary>
        public string defaultValue { get; set; }
        /// <summary>
        /// Set to the value of the option to preselect. For program it is the empty string, which
        /// matches the leading blank option.
        /// </summary>
        public string defaultListValue { get; set; }
        /// <summary>
        /// A bool, so every field that does not set it reads false.
        /// </summary>
        public bool isVisible { get; set; }
    }

    /// <summary>
    /// One selectable option. For currency the same localized string fills both the value and the
    /// text. For program the value is the Oid and the text is the Name.
    /// </summary>
    public class ListValue {
        public string displayValue { get; set; }
        public string value { get; set; }
    }
}
