/*
 * Binds decimal form and query values with invariant parsing, so the result does not depend on the
 * server's culture. It also accepts a lone comma as the decimal mark, so both "12.50" and "12,50"
 * become 12.50.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Globalization;
using System.Threading.Tasks;

namespace WebSiteObvaria.Helpers
{
    public class InvariantDecimalModelBinder : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var result = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
            // When no value was posted under this name, the binder leaves the result unset and
            // records no error, so any default value or other binding rules apply.
            if (result == ValueProviderResult.None)
            {
                return Task.CompletedTask;
            }
            // The raw value is stored before parsing so a redisplayed form shows exactly what the
            // user typed, even when parsing fails.
            bindingContext.ModelState.SetModelValue(bindingContext.ModelName, result);
            string value = result.FirstValue;
            if (string.IsNullOrWhiteSpace(value))
            {
                // A blank value is an error only for a non-nullable decimal. For decimal? the
                // result stays unset, which leaves the property null.
                if (!bindingContext.ModelMetadata.IsReferenceOrNullableType)
                {
                    bindingContext.ModelState.TryAddModelError(bindingContext.ModelName, "Valor requerido.");
                }
                return Task.CompletedTask;
            }
            // Example: "15,75" has one comma (first and last index equal) and no dot, so it
            // becomes "15.75". Input with no comma has both indexes at -1, so the replace does
            // nothing. Input with a dot or several commas is left as typed, and the invariant
            // culture treats its commas as group separators.
            if (value.IndexOf(',') == value.LastIndexOf(',') && value.IndexOf('.') < 0)
            {
                value = value.Replace(',', '.');
            }
            // NumberStyles.Number allows a sign, surrounding spaces, group separators and a
            // decimal point, but not currency symbols or exponents.
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal number))
            {
                bindingContext.Result = ModelBindingResult.Success(number);
            }
            else
            {
                // Failure only adds a model error; the action still runs and must check
                // ModelState.
                bindingContext.ModelState.TryAddModelError(bindingContext.ModelName, "Valor numérico inválido.");
            }
            return Task.CompletedTask;
        }
    }
}
