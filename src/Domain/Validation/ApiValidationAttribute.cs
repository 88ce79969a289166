namespace VALNEVIK.AccountRight.API.Core.Domain.Validation
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A validation rule put on a model class; BodyModelValidator runs it on each such object in a
    /// request body.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class ApiValidationAttribute : Attribute
    {
        /// <summary>
        /// Validates the model, returning one result for each error found.
        /// </summary>
        /// <param name="model">The object carrying the attribute.</param>
        public abstract IEnumerable<ValidationResult> Validate(object model);
    }
}
