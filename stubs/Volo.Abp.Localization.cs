// Stand-in for the ABP packages Volo.Abp.Localization and Volo.Abp.Validation.Abstractions, which
// no registry here serves: the names of localizable texts and the toggle value type of a feature.
namespace Volo.Abp.Localization
{
    public class LocalizableString(Type resourceType, string name)
    {
        public Type ResourceType { get; } = resourceType;

        public string Name { get; } = name;

        public static LocalizableString Create<TResource>(string name)
        {
            return new LocalizableString(typeof(TResource), name);
        }
    }
}

namespace Volo.Abp.Validation.StringValues
{
    public interface IStringValueType
    {
    }

    public class ToggleStringValueType : IStringValueType
    {
    }
}
