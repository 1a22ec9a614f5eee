using UnityEngine;

/// <summary>
/// Encodes a unity light into a float4x4 to pass into a compute shader
/// </summary>
public class LightEncoderHelper
{
    /// <summary>
    /// Encodes the direction as a float4
    /// </summary>
    public static Vector4 EncodeLightDirection( Light light )
    {
        Vector4 result = new Vector4();
        if ( light != null &&
             light.type == LightType.Directional )
        {
            result.x = light.transform.forward.x;
            result.y = light.transform.forward.y;
            result.z = light.transform.forward.z;
            result.w = 0.0f; //has to be 0, unity does not allow for vector normalization if w is not 0
            // Negated so the vector points from the surface toward the light, not along the
            // light's travel.
            result = result * -1.0f;
        }

        // A non-directional or null light leaves the zero vector here.
        return Vector4.Normalize( result );
    }

    /// <summary>
    /// Encodes the color as a float4
    /// </summary>
    public static Vector4 EncodeLightColor( Light light )
    {
        Vector4 result = new Vector4();
        if ( light != null )
        {
            result.x = light.color.r;
            result.y = light.color.g;
            result.z = light.color.b;
            result.w = 0.0f;
            // Colour is premultiplied by intensity; for example, colour (1, 0.5, 0) at intensity 2
            // gives (2, 1, 0, 0).
            result = result * light.intensity;
        }

        return result;
    }
}
