/*
 * Caches GLUMaterial objects keyed by texture name and color. On first request it creates one,
 * either by copying a Unity material or from a shader name, and returns the cached object on later
 * requests.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GLUMaterialList
{
    /// <summary>
    /// The key holds only the texture name and color, so a later request with the same pair gets
    /// the cached material whatever base material or shader it passes. Colors must compare equal
    /// component for component.
    /// </summary>
    public Dictionary<KeyValuePair<string, Color>, GLUMaterial> materials = new Dictionary<KeyValuePair<string, Color>, GLUMaterial>();

    public GLUMaterial GetMaterial(string textureName, Color color, Material baseMaterial)
    {
        GLUMaterial resultMaterial;
        KeyValuePair<string, Color> key = new KeyValuePair<string, Color>(textureName, color);

        // A null base material returns null without creating or caching anything.
        if (baseMaterial == null)
            return null;

        bool _needNewMaterial = false;
        bool _needInsert = !materials.ContainsKey(key);

        if (_needInsert)
            _needNewMaterial = true;
        else
        {
            // An entry that exists but holds null is rebuilt and overwritten in place instead of
            // added.
            if (materials[key] == null)
                _needNewMaterial = true;
        }

        if (_needNewMaterial)
        {
            resultMaterial = new GLUMaterial(baseMaterial);

            // The texture is looked up by name only if the copied material has none and the name
            // isn't empty.
            if (resultMaterial.mainTexture == null)
                if (textureName != "")
                    resultMaterial.mainTexture = GLUTexture.GetTexture(textureName);

            resultMaterial.color = new GLUColor(color);

            if (_needInsert)
                materials.Add(key, resultMaterial);
            else
                materials[key] = resultMaterial;
        }
        else
        {
            resultMaterial = materials[key];
        }

        return resultMaterial;
    }

    public GLUMaterial GetMaterial(string textureName, Color color, string shader)
    {
        GLUMaterial resultMaterial;
        KeyValuePair<string, Color> key = new KeyValuePair<string, Color>(textureName, color);

        bool _needNewMaterial = false;
        bool _needInsert = !materials.ContainsKey(key);

        if (_needInsert)
            _needNewMaterial = true;
        else
        {
            if (materials[key] == null)
                _needNewMaterial = true;
        }

        if (_needNewMaterial)
        {
            resultMaterial = new GLUMaterial(shader, textureName, new GLUColor(color));

            if (resultMaterial.mainTexture == null)
                if (textureName != "")
                    resultMaterial.mainTexture = GLUTexture.GetTexture(textureName);

            resultMaterial.color = new GLUColor(color);

            if (_needInsert)
                materials.Add(key, resultMaterial);
            else
                materials[key] = resultMaterial;
        }
        else
        {
            resultMaterial = materials[key];
        }

        return resultMaterial;
    }

    public void Clear()
    {
        materials.Clear();
    }
}
