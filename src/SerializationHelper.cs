using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A helper class for serialization/deserialization of certain data structures
/// </summary>
public static class SerializationHelper
{
    const string SERIAL_COLOR_KEY = "ColorSerialization";
    const int DEFAULT_FLOAT_PRECISION = 3;


    /// <summary>
    /// Bool deserializtion
    /// </summary>
    /// <param name="inputObject"> The object to be deserialized </param>
    /// <returns> The deserialized </returns>
    public static bool DeSerializeBool(object inputObject)
    {
        bool? deserializedBool = inputObject as bool?;
        return deserializedBool.GetValueOrDefault();
    }

    #region Color related serialization
    /// <summary>
    /// Serializes a Unity Color
    /// </summary>
    /// <param name="targetColor"> The Color object to serialize </param>
    /// <param name="hashtable"> The container of serialized color values (R,G,B,Alpha) </param>
    /// <returns> The serialized color </returns>
    public static Hashtable SerializeColor(Color targetColor, Hashtable hashtable)
    {
        // Overwrites in place so a reused table can be passed again without a duplicate-key
        // exception.
        if (hashtable.ContainsKey(SERIAL_COLOR_KEY))
        {
            // Order is r, g, b, a; DeSerializeColor reads indices 0 to 3 in the same order.
            hashtable[SERIAL_COLOR_KEY] = new float[] { targetColor.r, targetColor.g, targetColor.b, targetColor.a };
        }
        else
        {
            hashtable.Add(SERIAL_COLOR_KEY, new float[] { targetColor.r, targetColor.g, targetColor.b, targetColor.a });
        }

        return hashtable;
    }

    /// <summary>
    /// Deserializes a serialized color
    /// </summary>
    /// <param name="content"> The serialized color content </param>
    /// <returns> The deserialized color </returns>
    public static Color DeSerializeColor(Hashtable content)
    {
        // If the key is missing or holds neither form, the result is a colour with all channels
        // zero.
        Color targetColor;
        targetColor = new Color();

        // try casting primitive float array directly from cached data (case where we're saving and loading within the same game session)
        float[] colorFloatArrayFromCache = content[SERIAL_COLOR_KEY] as float[];

        if (colorFloatArrayFromCache != null)
        {
            targetColor.r = colorFloatArrayFromCache[0];
            targetColor.g = colorFloatArrayFromCache[1];
            targetColor.b = colorFloatArrayFromCache[2];
            targetColor.a = colorFloatArrayFromCache[3];
        }
        else // case where we're loading saved data from file
        {
            // A value that is neither float[] nor ArrayList makes this cast throw
            // InvalidCastException.
            ArrayList jsonArrayListToConvert = (ArrayList)content[SERIAL_COLOR_KEY];

            if (jsonArrayListToConvert != null)
            {
                object[] jsonSerializerObjectArray = jsonArrayListToConvert.ToArray();

                // float.Parse uses the current culture, so a decimal separator other than the one
                // in the saved text will not parse the same way.
                targetColor.r = float.Parse(jsonSerializerObjectArray[0].ToString());
                targetColor.g = float.Parse(jsonSerializerObjectArray[1].ToString());
                targetColor.b = float.Parse(jsonSerializerObjectArray[2].ToString());
                targetColor.a = float.Parse(jsonSerializerObjectArray[3].ToString());
            }
        }

        return targetColor;
    }
    #endregion Color related serialization

    #region Float related serialization
    /// <summary>
    /// Throws on null input and on text float.Parse cannot read.
    /// </summary>
    public static float DeserializeFloat(object inputObject)
    {
        return float.Parse(inputObject.ToString());
    }
    #endregion Float related serialization

    /// <summary>
    /// Serialize Vector3 to a float array
    /// </summary>
    /// <param name="inputVector"> Vector to serialize </param>
    /// <param name="floatArray"> Container for serialized data </param>
    public static float[] SerializeVector3(Vector3 inputVector, float[] floatArray)
    {
        floatArray[0] = inputVector.x;
        floatArray[1] = inputVector.y;
        floatArray[2] = inputVector.z;

        return floatArray;
    }

    /// <summary>
    /// Deserializes to a vector 3
    /// </summary>
    /// <param name="inputObject">The object to be deserialized</param>
    public static Vector3 DeSerializeVector3(object inputObject)
    {
        Vector3 vector = Vector3.zero;

        // Data loaded from file arrives as ArrayList, data cached within the session as float[].
        if (inputObject is ArrayList)
        {
            object[] jsonSerializerObjectArray = ((ArrayList)inputObject).ToArray();

            vector.x = float.Parse(jsonSerializerObjectArray[0].ToString());
            vector.y = float.Parse(jsonSerializerObjectArray[1].ToString());
            vector.z = float.Parse(jsonSerializerObjectArray[2].ToString());
        }
        else if ((float[])inputObject != null)
        {
            float[] floatArray = (float[])inputObject;

            vector.x = floatArray[0];
            vector.y = floatArray[1];
            vector.z = floatArray[2];
        }

        return vector;
    }

    #region Specific Data Types for Serialization (Enums, ByteArrays, etc)

    /// <summary>
    /// Deserializes an enum (method expects the enum name as a string)
    /// </summary>
    public static T DeSerializaEnum<T>(this string inputString)
        where T : struct, IConvertible
    {
        // Names are matched case-sensitively; an unknown name throws ArgumentException.
        T enumValue = (T)Enum.Parse(typeof(T), inputString);
        return enumValue;
    }
    #endregion
}
