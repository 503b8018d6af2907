// Stand-in for Codeplex.Data.DynamicJson (the library is not served): the members 009 calls.
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Codeplex.Data
{
    /// <summary>
    /// JSON read through the framework's JSON reader: members are read by name, an unknown name
    /// throws as a dynamic binder does, and the object enumerates its members as name/value pairs.
    /// Bad JSON throws XmlException.
    /// </summary>
    public class DynamicJson : DynamicObject, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly XElement _element;

        private DynamicJson(XElement element)
        {
            _element = element;
        }

        public static dynamic Parse(string json)
        {
            return Parse(new MemoryStream(Encoding.UTF8.GetBytes(json)));
        }

        public static dynamic Parse(Stream stream)
        {
            using (var reader = JsonReaderWriterFactory.CreateJsonReader(stream, XmlDictionaryReaderQuotas.Max))
            {
                return ToValue(XElement.Load(reader));
            }
        }

        /// <summary>
        /// Writes the public properties of an object as a JSON object.
        /// </summary>
        public static string Serialize(object obj)
        {
            var root = new XElement("root", new XAttribute("type", "object"));
            foreach (var property in obj.GetType().GetProperties())
            {
                root.Add(ToElement(property.Name, property.GetValue(obj, null)));
            }
            using (var stream = new MemoryStream())
            {
                using (var writer = JsonReaderWriterFactory.CreateJsonWriter(stream, Encoding.UTF8, false))
                {
                    root.WriteTo(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var element = _element.Elements().FirstOrDefault(x => Name(x) == binder.Name);
            result = element == null ? null : ToValue(element);
            return element != null;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _element.Elements().Select(x => new KeyValuePair<string, object>(Name(x), ToValue(x))).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The JSON reader keeps a member name that is not a valid XML name in an item attribute.
        /// </summary>
        private static string Name(XElement element)
        {
            var item = element.Attribute("item");
            return item == null ? element.Name.LocalName : item.Value;
        }

        private static object ToValue(XElement element)
        {
            switch ((string)element.Attribute("type"))
            {
                case "number":
                    return double.Parse(element.Value, CultureInfo.InvariantCulture);
                case "boolean":
                    return bool.Parse(element.Value);
                case "null":
                    return null;
                case "object":
                case "array":
                    return new DynamicJson(element);
                default:
                    return element.Value;
            }
        }

        private static XElement ToElement(string name, object value)
        {
            if (value == null)
            {
                return new XElement(name, new XAttribute("type", "null"));
            }
            if (value is bool)
            {
                return new XElement(name, new XAttribute("type", "boolean"), ((bool)value) ? "true" : "false");
            }
            if (value is string)
            {
                return new XElement(name, new XAttribute("type", "string"), value);
            }
            return new XElement(name, new XAttribute("type", "number"), ((System.IConvertible)value).ToString(CultureInfo.InvariantCulture));
        }
    }
}
