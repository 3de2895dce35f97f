/*
 * Copies the five inspector floats to global shader properties of the same names, once in Awake
 * and again every Update, so any shader can read their current values. OnRenderImage then draws
 * the camera image through the inherited material. ExecuteInEditMode makes this run in the editor
 * as well.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/PostFX")]
[ExecuteInEditMode]
public class C_PostFX : ImageEffectBase
{
		public float _FX1 = 0.0f;
		public float _FX2 = 0.0f;
		public float _FX3 = 0.0f;
		public float _FX4 = 0.0f;
		public float _FX5 = 0.0f;

		void Awake()
		{
				Shader.SetGlobalFloat("_FX1", _FX1); 
				Shader.SetGlobalFloat("_FX2", _FX2); 
				Shader.SetGlobalFloat("_FX3", _FX3); 
				Shader.SetGlobalFloat("_FX4", _FX4); 
				Shader.SetGlobalFloat("_FX5", _FX5); 
		}
		
		void OnRenderImage (RenderTexture source, RenderTexture destination)
		{
				Graphics.Blit (source, destination, material);
		}
		
		void Update()
		{
				Shader.SetGlobalFloat("_FX1", _FX1); 
				Shader.SetGlobalFloat("_FX2", _FX2); 
				Shader.SetGlobalFloat("_FX3", _FX3); 
				Shader.SetGlobalFloat("_FX4", _FX4); 
				Shader.SetGlobalFloat("_FX5", _FX5); 
		}
}
