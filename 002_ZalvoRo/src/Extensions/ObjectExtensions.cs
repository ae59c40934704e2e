using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZalvoRo.Extensions;

internal static class ObjectExtensions
{
    /// <summary>
    /// Creates a deep copy of an object's public state.
    /// </summary>
    internal static T DeepClone<T>(this T source)
    {
        // The copy is made through JSON, so public properties and fields are copied and private
        // state is not. Objects are created without running a constructor.
        if (source is null)
            return default;

        var settings = new JsonSerializerSettings { ContractResolver = new UninitializedObjectResolver() };
        var json = JsonConvert.SerializeObject(source, settings);
        // Reads back what was just written into new objects of the same types.
        return JsonConvert.DeserializeObject<T>(json, settings);
    }

    private sealed class UninitializedObjectResolver : DefaultContractResolver
    {
        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var contract = base.CreateObjectContract(objectType);
            contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
            contract.DefaultCreatorNonPublic = false;
            return contract;
        }
    }
}
