/*
 * Post-process that blits each rendered frame through a material built from curShader and given
 * curColor, or copies the frame unchanged when no shader is set. It disables itself when image
 * effects or the shader are unsupported.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenColor : MonoBehaviour
{
	public Shader curShader;
	public Color curColor;
	private Material curMaterial;

	public Material material {
		get {
			// Created on first use and hidden from saving; OnDisable destroys it and the next
			// access rebuilds it.
			if (curMaterial == null) {
				curMaterial = new Material (curShader);
				curMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return curMaterial;
		}
	}

	void Start ()
	{
		if(curShader == null){
			curShader = Shader.Find("otaku/ScreenColor");
		}

		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}

		if (curShader != null && !curShader.isSupported) {
			enabled = false;
		}
	}

	void OnRenderImage (RenderTexture sourceTexture, RenderTexture destTexture)
	{
		if (curShader != null) {
			material.color = curColor;
			Graphics.Blit (sourceTexture, destTexture, material);
		} else {
			Graphics.Blit (sourceTexture, destTexture);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnDisable ()
	{
		if (curMaterial) {
			DestroyImmediate (curMaterial);
		}
	}
}
