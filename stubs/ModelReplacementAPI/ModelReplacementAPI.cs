// Small working replacement for the optional model-replacement add-on: it keeps the model type
// registered for each suit name.
using System;
using System.Collections.Generic;

namespace ModelReplacement
{
    public static class ModelReplacementAPI
    {
        public static readonly Dictionary<string, Type> suitModels = new Dictionary<string, Type>();

        // A suit name registered twice fails, as the dictionary's Add does.
        public static void RegisterSuitModelReplacement(string suitNameToReplace, Type type) =>
            suitModels.Add(suitNameToReplace, type);
    }
}
