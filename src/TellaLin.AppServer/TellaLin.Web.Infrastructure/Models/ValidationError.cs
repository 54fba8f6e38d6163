using System.Collections.Generic;
using System.Linq;
using FluentValidation.Results;

namespace TellaLin.Web.Infrastructure.Models
{
    /// <summary>
    /// One failed field of a form, named as the data table editor expects it (name, status).
    /// </summary>
    public class ValidationError
    {
        public string name { get; set; }

        public string status { get; set; }
    }

    public static class ValidationResultExtensions
    {
        public static List<ValidationError> ToValidationErrors(this ValidationResult result)
        {
            return result.Errors.Select(e => new ValidationError { name = e.PropertyName, status = e.ErrorMessage }).ToList();
        }
    }
}
