/*
 * A base for camera image effects. It switches itself off when the platform or its shader can't
 * run, builds its material from the shader on first use, and destroys that material when disabled.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent(typeof(Camera))]
public class FilterBehavior : MonoBehaviour
{
    #region Variables
    public Shader shader;
    private Material _Material;
    #endregion
    #region Properties
    protected virtual void Start()
    {
        // Disable if we don't support image effects
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
        // Disable the image effect if the shader can't
        // run on the users graphics card
        if (!shader || !shader.isSupported)
        {
            enabled = false;
        }           
    }

    protected Material material
    {
        get
        {
            if (_Material == null)
            {
                _Material = new Material(shader);
                // HideAndDontSave keeps the material out of the scene and out of automatic
                // unloading, which is why OnDisable destroys it by hand.
                _Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return _Material;
        }
    }

    protected virtual void OnDisable()
    {
        if (_Material)
        {
            DestroyImmediate(_Material);
        }
    }
    #endregion

}



public class CameraReflex : MonoBehaviour
{
    #region Variables
    private OLDTVTube _oldtvtube;
    #endregion
    #region Properties
    // Use this for initialization
    void Start()
    {
    }
    #endregion
}
