/*
 * Blurs the camera image as a post-process. OnRenderImage first blurs a downsampled copy with a
 * material blur pass, then pass 2 draws the source to the destination, using that blurred texture
 * and a mask. Single-pass mode blurs once at quarter resolution. Three-pass mode blurs through
 * quarter, eighth and quarter resolution for a smoother result at more cost.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MobileBlur : MonoBehaviour
{
    private static readonly int blurAmountString = Shader.PropertyToID("_BlurAmount");
    private static readonly int blurTexString = Shader.PropertyToID("_BlurTex");
    private static readonly int maskTexString = Shader.PropertyToID("_MaskTex");

    public enum BlurPass{
        SinglePass = 0,
        ThreePass = 50
    }

    [Range(2, 3)]
    public int KernelSize = 2;
    [Range(0f, 3f)]
    public float BlurAmount = 2f;
    public BlurPass blurPassCount;
    public Texture2D maskTexture;
    public Material material;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Set shader parameters
        material.SetFloat(blurAmountString, BlurAmount);
        if(maskTexture == null)
        {
            // Without a mask, the built-in white texture is bound so the shader still has a mask
            // texture to sample.
            material.SetTexture(maskTexString, Texture2D.whiteTexture);
        }
        else
        {
            material.SetTexture(maskTexString, maskTexture);
        }
        // Use one pass to blur
        if (blurPassCount == BlurPass.SinglePass)
        {
            RenderTexture buffer = RenderTexture.GetTemporary(Screen.width / 4, Screen.height / 4, 0, source.format);
            // KernelSize 2 or 3 selects shader pass 0 or 1, which is the blur kernel, while pass 2
            // is the final composite.
            Graphics.Blit(source, buffer, material, KernelSize - 2);

            material.SetTexture(blurTexString, buffer);
            Graphics.Blit(source, destination, material, 2);

            RenderTexture.ReleaseTemporary(buffer);
        }
        // Use three pass to create better blur. More performance cost
        else
        {
            RenderTexture buffer = RenderTexture.GetTemporary(Screen.width / 4, Screen.height / 4, 0, source.format);
            Graphics.Blit(source, buffer, material, KernelSize - 2);

            RenderTexture buffer2 = RenderTexture.GetTemporary(Screen.width / 8, Screen.height / 8, 0, source.format);
            Graphics.Blit(buffer, buffer2, material, KernelSize - 2);
            // Each temporary is released once the next blit has read it. At 1920x1080 the chain
            // runs 480x270, 240x135, then 480x270.
            RenderTexture.ReleaseTemporary(buffer);
            RenderTexture buffer3 = RenderTexture.GetTemporary(Screen.width / 4, Screen.height / 4, 0, source.format);
            Graphics.Blit(buffer2, buffer3, material, KernelSize - 2);
            RenderTexture.ReleaseTemporary(buffer2);

            material.SetTexture(blurTexString, buffer3);
            Graphics.Blit(source, destination, material, 2);

            RenderTexture.ReleaseTemporary(buffer3);
        }

    }
}
