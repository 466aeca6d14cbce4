using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace GarsaTec.Utilities;

public class SerializableDictionary<Tkey, TValue>
    : Dictionary<Tkey, TValue>, IXmlSerializable
{
    public class KeyValue
    {
        public KeyValue() {}
        public KeyValue(Tkey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public Tkey Key { get; set; }
        public TValue Value { get; set; }
    }
    /// <summary>
    /// Returning null is the usual IXmlSerializable answer when no schema is supplied.
    /// </summary>
    public XmlSchema GetSchema() => null!;

    public void ReadXml(XmlReader reader)
    {
        var serializer = new XmlSerializer(typeof(KeyValue));
        // This is read before Read(), because Read() moves past the start element.
        bool wasEmpty = reader.IsEmptyElement;
        reader.Read();

        if (wasEmpty)
            return;

        // The None check stops at end of input, so truncated XML does not loop forever.
        while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
        {
            // Entries with a null key or value are skipped. For a duplicate key, the last one
            // wins.
            if (serializer.Deserialize(reader) is KeyValue keyValue &&
                keyValue.Key is { } key &&
                keyValue.Value is { } value)
                this[key] = value;
        }

        // Consumes the wrapper's end element so the caller's reader stays positioned correctly.
        reader.Read();
    }

    public void WriteXml(XmlWriter writer)
    {
        var serializer = new XmlSerializer(typeof(KeyValue));
        foreach (var key in Keys)
            serializer.Serialize(writer, new KeyValue(key, this[key]));
    }
}
