/*
 * Holds two shared shaders found by name on first class use.
 */
using UnityEngine;

public class ShaderCollection
{
	public ShaderCollection ()
	{
	}

	// 给子弹检查透明贴图用的shader （以后可以替换其他的）  
	public static Shader shaderAlphaBullet = Shader.Find("otaku/Sprite Blended Bullet");
	
	public static Shader shaderOtakuSpriteBlend = Shader.Find("Spine/Bones");
}
