using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;

namespace WebSiteObvaria.Helpers
{
    /// <summary>
    /// Binds decimal and decimal? with the invariant culture, a lone comma read as the decimal point;
    /// other types go to the next provider.
    /// </summary>
    public class InvariantDecimalModelBinderProvider : IModelBinderProvider
    {
        public IModelBinder GetBinder(ModelBinderProviderContext context)
        {
            Type type = Nullable.GetUnderlyingType(context.Metadata.ModelType) ?? context.Metadata.ModelType;
            return type == typeof(decimal) ? new InvariantDecimalModelBinder() : null;
        }
    }
}
