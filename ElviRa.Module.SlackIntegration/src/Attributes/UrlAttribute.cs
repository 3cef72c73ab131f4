/*
 * Data-annotation check that a value is a non-blank, well-formed absolute URI string.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ElviRa.Module.SlackIntegration.Attributes
{
    public class UrlAttribute: ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Null, empty or whitespace-only values fail here, before the URI check.
            if (string.IsNullOrWhiteSpace((string) value))
            {
                return new ValidationResult("The IncomingWebhookUrl field is required.");
            }
            // Only absolute URIs pass, so a relative path such as "/hooks/x" is rejected.
            if (!Uri.IsWellFormedUriString(value is string ? (string) value : null, UriKind.Absolute))
            {
                return new ValidationResult($"Malformed Url: {value}");
            }
            return ValidationResult.Success;
        }
    }
}
