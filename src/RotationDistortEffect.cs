/*
 * Applies a distortion to the camera image. Each frame it passes the noise texture, factor, centre
 * and strength to the material's shader and blits through it.
 */
using System;
using UnityEngine;

public class RotationDistortEffect : PostEffectBase
{
   public Texture NoiseTexture;
   [Range(0.0f, 20.0f)]
   public float distortFactor = 1.0f;
   public Vector2 distortCenter = new Vector2(0.5f, 0.5f);
   [Range(0.0f, 2.0f)]
   public float distortStrength = 1.0f;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if(_Material)
        {
            _Material.SetTexture("_NoiseTex", NoiseTexture);
            _Material.SetFloat("_DistortFactor", distortFactor);
            _Material.SetVector("_DistortCenter",distortCenter);
            _Material.SetFloat("_DistortStrength", distortStrength);
            Graphics.Blit(source, destination,_Material);
        }
        else
        {
            // Without a material, the frame is copied unchanged, so the camera still shows its
            // image.
            Graphics.Blit(source, destination);
        }
    }
}
