// Stand-in for the JSONObject Unity asset (Defective Studios); parsing is handed on to LitJson.
using System.Collections.Generic;
using LitJson;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    /// <summary>The elements of an array, or the values of an object (in the order of <see cref="keys"/>).</summary>
    public List<JSONObject> list = new List<JSONObject>();
    /// <summary>The field names of an object, parallel to <see cref="list"/>.</summary>
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public bool b;

    public JSONObject() { }

    /// <summary>Parses JSON text; text that does not parse gives a NULL object.</summary>
    public JSONObject(string json)
    {
        JsonData data = null;
        try
        {
            if (!string.IsNullOrEmpty(json))
                data = JsonMapper.ToObject(json);
        }
        catch (JsonException) { }
        Fill(data);
    }

    JSONObject(JsonData data)
    {
        Fill(data);
    }

    void Fill(JsonData data)
    {
        if (data == null)
            return;
        if (data.IsObject)
        {
            type = Type.OBJECT;
            foreach (string key in data.Keys)
            {
                keys.Add(key);
                list.Add(new JSONObject(data[key]));
            }
        }
        else if (data.IsArray)
        {
            type = Type.ARRAY;
            for (int i = 0; i < data.Count; i++)
                list.Add(new JSONObject(data[i]));
        }
        else if (data.IsString)
        {
            type = Type.STRING;
            str = (string)data;
        }
        else if (data.IsBoolean)
        {
            type = Type.BOOL;
            b = (bool)data;
        }
        else if (data.IsInt)
        {
            type = Type.NUMBER;
            n = (int)data;
        }
        else if (data.IsLong)
        {
            type = Type.NUMBER;
            n = (long)data;
        }
        else if (data.IsDouble)
        {
            type = Type.NUMBER;
            n = (float)(double)data;
        }
    }

    /// <summary>The value of an object's field, or null when this is not an object or has no such field.</summary>
    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT)
            return null;
        int i = keys.IndexOf(name);
        return i < 0 ? null : list[i];
    }

    /// <summary>False for a missing object and for a JSON null.</summary>
    public static implicit operator bool(JSONObject o)
    {
        return (object)o != null && o.type != Type.NULL;
    }
}
