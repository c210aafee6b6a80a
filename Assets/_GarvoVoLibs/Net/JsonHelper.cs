using System;
using System.Linq;
using System.Reflection;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.RENRATRO.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Assets._GarvoVoLibs.Net
{
    /// <summary>
    /// JSON for saved games and messages; type names are kept so that derived classes come back as themselves. A type name
    /// read binds only to the game's own types (and collections of them): a file or message names no other class.
    /// </summary>
    public static class JsonHelper
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = new GameTypesBinder()
        };

        public static string Serialize(object o)
        {
            return JsonConvert.SerializeObject(o, Settings);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        private class GameTypesBinder : DefaultSerializationBinder
        {
            private static readonly Assembly[] Known = { typeof(JsonHelper).Assembly, typeof(MetaGameInfos).Assembly, typeof(Game).Assembly };

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                if (!Allowed(type))
                {
                    throw new JsonSerializationException("Type not allowed: " + typeName);
                }
                return type;
            }

            private static bool Allowed(Type type)
            {
                if (type.IsArray)
                {
                    return Allowed(type.GetElementType());
                }
                if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
                {
                    return type.GetGenericArguments().All(Allowed);
                }
                return type.IsPrimitive || type == typeof(string) || type == typeof(Guid) || Known.Contains(type.Assembly);
            }
        }
    }
}
