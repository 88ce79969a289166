/*
 * Validates a Web API request body in three passes over its object graph, with an inner body
 * validator run between them. The first pass walks the graph, records a model error for each Uri
 * property whose AbsolutePath throws, and sets that property to null. Only when that pass finds no
 * bad Uri do the inner validator and then a pass running each object's ApiValidationAttribute
 * checks run. Errors go into the action's ModelState under keys built with JSonPath.PathCombine
 * from property names and list indexes. ValidationResultException wraps a ValidationResult so it
 * can be stored as a model error and serialized.
 */
namespace VALNEVIK.AccountRight.API.Core.Utilities.Validation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Http.Controllers;
    using System.Web.Http.Metadata;
    using System.Web.Http.ModelBinding;
    using System.Web.Http.Validation;

    using VALNEVIK.AccountRight.API.Core.Base;
    using VALNEVIK.AccountRight.API.Core.Domain.Validation;

    public class BodyModelValidator : IBodyModelValidator
    {
        /// <summary>
        /// Runs after a successful Uri pass; its result is combined with the attribute pass.
        /// </summary>
        private readonly IBodyModelValidator _nextBodyModelValidator;

        /// <summary>
        /// With no argument, the chain delegates to Web API's DefaultBodyModelValidator.
        /// </summary>
        public BodyModelValidator()
            : this(new DefaultBodyModelValidator())
        { }

        public BodyModelValidator(IBodyModelValidator nextBodyModelValidator)
        {
            _nextBodyModelValidator = nextBodyModelValidator;
        }

        public bool Validate(object model, Type type, ModelMetadataProvider metadataProvider, HttpActionContext actionContext, string keyPrefix)
        {
            var result = true;
            // Each pass gets a fresh visited set, so a later walk is not cut short by objects
            // already seen in an earlier one.
            result &= ValidateInternal(model, actionContext.ModelState, keyPrefix, new HashSet<object>(), ValidateUriProperties);

            // When a Uri fails, the other passes are skipped, so ModelState then holds only the
            // Uri errors.
            if (result)
            {
                // The compound &= does not short-circuit, so the attribute pass still runs and
                // reports its errors even when the inner validator fails.
                result &= _nextBodyModelValidator.Validate(model, type, metadataProvider, actionContext, keyPrefix);
                result &= ValidateInternal(model, actionContext.ModelState, keyPrefix, new HashSet<object>(), ValidateApiValidationAttribute);
            }

            return result;
        }

        /// <summary>
        /// Depth-first walk that applies validationAction to each object and then recurses into
        /// each non-null readable property value, joining every result with AND.
        /// </summary>
        private bool ValidateInternal(object model, ModelStateDictionary modelState, string keyPrefix, HashSet<object> visited, Func<object, ModelStateDictionary, string, bool> validationAction)
        {
            // Null values and objects already in visited count as valid; this ends recursion at
            // leaves and stops cycles from looping forever.
            if (model == null || visited.Contains(model))
            {
                return true;
            }

            visited.Add(model);

            var result = true;
            // The object's own check runs before its children are visited, so its errors are added
            // to ModelState first.
            result &= validationAction(model, modelState, keyPrefix);

            // Indexers are left out because their getters take parameters, and GetValue with no
            // index arguments cannot read them.
            var properties = model.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).Where(prop => prop.CanRead && !prop.GetGetMethod().GetParameters().Any());

            foreach (var property in properties)
            {
                var val = property.GetValue(model, null);

                if (val != null)
                {
                    var valAsEnumerable = val as IEnumerable;
                    if (valAsEnumerable != null)
                    {
                        // The index counts elements in enumeration order; for example, the third
                        // item of a Lines property gets the segment "Lines[2]" appended to the
                        // current prefix.
                        int index = 0;
                        foreach (var item in valAsEnumerable)
                        {
                            result &= ValidateInternal(item, modelState, JSonPath.PathCombine(keyPrefix, string.Format("{0}[{1}]", property.Name, index)), visited, validationAction);
                            index++;
                        }
                    }
                    else
                    {
                        result &= ValidateInternal(val, modelState, JSonPath.PathCombine(keyPrefix, property.Name), visited, validationAction);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks to see if the Uri properties of the model are valid.
        /// MVC and HttpClient do not validate the uri. As such if you had an invalid uri in your JsonBody,
        /// MVC would throw a very generic error. In order to combat that, this function validates the
        /// uri in the body, reports invalid values in the model state and clears them.
        /// </summary>
        private static bool ValidateUriProperties(object model, ModelStateDictionary modelState, string keyPrefix)
        {
            var properties = model.GetType().GetProperties().Where(prop => prop.CanRead && !prop.GetGetMethod().GetParameters().Any());
            var uriError = false;
            foreach (var property in properties)
            {
                // Only properties whose declared type is exactly Uri are checked.
                if (property.PropertyType != typeof(Uri))
                {
                    continue;
                }
                
                var propValue = (Uri)property.GetGetMethod().Invoke(model, null);
                if (propValue == null)
                {
                    continue;
                }
                // A relative Uri, for example, throws InvalidOperationException from AbsolutePath,
                // so it is reported here.
                try
                {
                    // accessing this property will throw
                    var absPath = propValue.AbsolutePath;
                }
                catch (Exception)
                {
                    uriError = true;
                    // The error is keyed on the property's path under the current prefix, the same
                    // way the walk builds keys.
                    var path = JSonPath.PathCombine(keyPrefix, property.Name);
                    var validationResult = new ValidationResult(ValidationErrorCodes.InvalidUriValue, path, Severity.Error);
                    modelState.AddModelError(path, new ValidationResultException(validationResult));
                    // Nulling the bad value keeps it from reaching later code; this requires the
                    // Uri property to have a public setter.
                    property.GetSetMethod().Invoke(model, new object[] { null });
                }
            }

            // The loop does not stop at the first failure, so every bad Uri on this object is
            // reported.
            return !uriError;
        }

        private static bool ValidateApiValidationAttribute(object model, ModelStateDictionary modelState, string keyPrefix)
        {
            // Passing true to GetCustomAttributes includes ApiValidationAttribute instances
            // inherited from base types.
            var attributes = model.GetType().GetCustomAttributes(true).OfType<ApiValidationAttribute>();
            // ToList runs each attribute's Validate once, so the errors can be both recorded and
            // counted.
            var errors = attributes.SelectMany(v => v.Validate(model)).ToList();
            
            foreach (var error in errors)
            {
                // When AdditionalDetails is present, it names a sub-path under the object, so
                // prefix "Customer" with details "Email" is keyed as PathCombine("Customer",
                // "Email"); otherwise the error is keyed on the object itself.
                var errorKey = string.IsNullOrWhiteSpace(error.Error.AdditionalDetails) ? keyPrefix : JSonPath.PathCombine(keyPrefix, error.Error.AdditionalDetails);
                modelState.AddModelError(errorKey, new ValidationResultException(error));
            }

            return errors.Count == 0;
        }
    }
    
    /// <summary>
    /// Stores a ValidationResult, with its error code, path and severity, as the exception held in
    /// a ModelState error.
    /// </summary>
    [Serializable]
    public class ValidationResultException : Exception
    {
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected ValidationResultException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
          : base(info, context)
        {
            // Restores the value written under the same "ValidationResult" key in GetObjectData.
            this.ValidationResult = (ValidationResult)info.GetValue("ValidationResult", typeof(ValidationResult));
        }

        public ValidationResultException(ValidationResult validationResult)
        {
            ValidationResult = validationResult;
        }

        public ValidationResult ValidationResult { get; private set; }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The stored ValidationResult must itself be serializable for serialization to
            // succeed.
            info.AddValue("ValidationResult", this.ValidationResult);
            base.GetObjectData(info, context);
        }
    }
}
