/*
 * Runs in edit mode as well, passing each rendered camera image through effectMaterial to apply a
 * full-screen effect.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShaderHandler : MonoBehaviour
{
    public Material effectMaterial;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, effectMaterial);
    }
}
