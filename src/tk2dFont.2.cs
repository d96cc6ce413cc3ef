using UnityEngine;

/// <summary>
/// Font source settings; the built result is referenced by data.
/// </summary>
[AddComponentMenu("2D Toolkit/Backend/tk2dFont")]
public class tk2dFont : MonoBehaviour 
{
    public Object bmFont; // serialized externally - opaque to tk2dFont
    public Material material;
    public Texture texture;
    public Texture2D gradientTexture;
    public bool dupeCaps = false; // duplicate lowercase into uppercase characters. be a little wary this doesn't affect the l10n etc. versions of the font
    public bool flipTextureY = false;
    public bool manageMaterial = false; // should we attempt to manage the font's material

    /// <summary>
    /// Extra horizontal padding per character, zero by default.
    /// </summary>
    public int charPadX = 0;

    // legacy internal data
    public int targetHeight = 640;
    /// <summary>
    /// Paired with targetHeight as legacy sizing data.
    /// </summary>
    public float targetOrthoSize = 1.0f;
    
    // specifies how many gradients are available to use from the gradient texture
    // not neccessarily the same as the texture height
    public int gradientCount = 1;
    
    // editor data
    public tk2dFontData data;
}
