/*
 * Serializable data types for a bitmap font: per-character quad and UV corners with advance,
 * kerning entries, and a component that holds the character table with its material and gradient
 * settings.
 */
using UnityEngine;

[System.Serializable]
public class tk2dFontKerning
{
    public int c0, c1;
    public float amount;
}

[System.Serializable]
public class tk2dFontChar
{
    public Vector3 p0 = Vector3.zero,
                    p1 = Vector3.zero,
                    uv0 = Vector3.zero,
                    uv1 = Vector3.zero;

    // turned into arrays per gradient
    public Vector2[] gradientUv;
    
    // holds advance
    public float advance = 0;
}

[AddComponentMenu("2D Toolkit/Backend/tk2dFontData")]
public class tk2dFontData : MonoBehaviour
{
    // constants
    public float lineHeight;
    public tk2dFontChar[] chars;
    public tk2dFontKerning[] kerning;
    
    public float largestWidth = 0; // specified in character pixels
    
    public Material material = null;
    public Texture2D gradientTexture = null;
    public bool textureGradients = false;
    public int gradientCount = 1;
}
