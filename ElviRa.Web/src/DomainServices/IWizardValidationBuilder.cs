/*
 * Builds budget wizard validation data from programs and returns it as an untyped object.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface IWizardValidationBuilder {
		object GetBudgetWizardValidation(IList<Program> programs);
	}
}
