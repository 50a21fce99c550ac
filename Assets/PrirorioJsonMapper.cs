/*
 * Parses a JSON string once, at construction, into a list of flat records that map property names
 * to either a string or a list of strings, then answers indexed lookups on them. MapJson walks the
 * LitJson token stream and keeps each object it reads fully, dropping any that breaks its shape
 * rules. The public getters only read the resulting list. Numbers and booleans are stored as their
 * text.
 */
using System.Collections.Generic;
using LitJson;

public class PrirorioJsonMapper
{
    private string mJsonString;
    private bool mSuccessfulFlag;
    /// <summary>
    /// Each value is either a string or a List&lt;string&gt;, and the getters tell the two apart by
    /// exact runtime type.
    /// </summary>
    private List<Dictionary<string, object>> mDataObjects = new List<Dictionary<string, object>>();

    public PrirorioJsonMapper(string jsonString)
    {
        mJsonString = jsonString;
        // Parsing happens only here, so IsSuccessful and Count describe this one string for the
        // object's lifetime.
        mSuccessfulFlag = MapJson();
    }

    /// <summary>
    /// True when at least one object was mapped, even if later input failed or was dropped.
    /// </summary>
    public bool IsSuccessful { get { return mSuccessfulFlag; } }

    public int Count { get { return mDataObjects.Count; } }

    public string GetValue(int index, string property)
    {
        object value;
        if (index >= 0 && index < mDataObjects.Count && mDataObjects[index].TryGetValue(property, out value) && value.GetType() == typeof(string))
        {
            return (string)value;
        }

        // Empty also comes back for an out-of-range index, a missing property, or a property that
        // holds a list.
        return string.Empty;
    }

    /// <summary>
    /// For {"tags":["a","b"]} at index 0, GetValue(0, "tags", 1) gives "b", while arrayIndex 2
    /// gives empty.
    /// </summary>
    public string GetValue(int index, string property, int arrayIndex)
    {
        object value;
        if (index >= 0 && index < mDataObjects.Count && mDataObjects[index].TryGetValue(property, out value) && value.GetType() == typeof(List<string>))
        {
            List<string> array = (List<string>)value;
            if (arrayIndex >= 0 && arrayIndex < array.Count)
            {
                return array[arrayIndex];
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// False also when the record or property is missing, or when the property holds a single
    /// string.
    /// </summary>
    public bool ArrayContains(int index, string property, string value)
    {
        bool found = false;

        object propKeyValue;
        if (index >= 0 && index < mDataObjects.Count && mDataObjects[index].TryGetValue(property, out propKeyValue) && propKeyValue.GetType() == typeof(List<string>))
        {
            List<string> array = (List<string>)propKeyValue;
            found = array.Contains(value);
        }

        return found;
    }

    private bool MapJson()
    {
        bool successfulFlag = false;

        try
        {
            JsonReader reader = new JsonReader(mJsonString);

            // Each pass skips ahead to the next ObjectStart, so objects inside a top-level array
            // are found one after another.
            while (!reader.EndOfJson)
            {
                while (reader.Read())
                {
                    if (reader.Token.ToString() == "ObjectStart") break;
                }

                string property = string.Empty;
                bool isListFlag = false;
                Dictionary<string, object> dataObject = new Dictionary<string, object>();
                List<string> list = null;

                while (reader.Read())
                {
                    if (reader.Token.ToString() != "ObjectEnd")
                    {
                        if (reader.Token.ToString() == "PropertyName")
                        {
                            // A property name inside an open array, or a second ArrayStart
                            // (below), ends this object without saving it.
                            if (isListFlag) break;
                            if (reader.Value != null) property = reader.Value.ToString();
                            continue;
                        }

                        if (reader.Token.ToString() == "ArrayStart")
                        {
                            if (isListFlag) break;

                            list = new List<string>();
                            isListFlag = true;
                            continue;
                        }

                        if (!isListFlag)
                        {
                            // A repeated property name, or a value with no name before it, drops
                            // the object; a null value clears the name without storing anything.
                            if (property != string.Empty && !dataObject.ContainsKey(property))
                            {
                                if (reader.Value != null) dataObject[property] = reader.Value.ToString();
                                property = string.Empty;
                                continue;
                            }
                            break;
                        }
                        else
                        {
                            if (reader.Token.ToString() != "ArrayEnd")
                            {
                                if (reader.Value != null) list.Add(reader.Value.ToString());
                                continue;
                            }
                            else if (property != string.Empty && !dataObject.ContainsKey(property))
                            {
                                dataObject[property] = list;
                                isListFlag = false;
                                property = string.Empty;
                                continue;
                            }
                            break;
                        }
                    }

                    // An ObjectEnd reached while an array is still open is not saved.
                    if (!isListFlag)
                    {
                        mDataObjects.Add(dataObject);
                        successfulFlag = true;
                    }

                    break;
                }
            }
        }
        catch
        {
        }

        // Exceptions from malformed JSON are swallowed above, and any objects mapped before the
        // fault are kept.
        return successfulFlag;
    }
}
