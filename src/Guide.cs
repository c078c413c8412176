/*
 * Static tutorial steps: GuideStart and GuideEnd raise and lower the main camera's depth, and the
 * shoot and skill steps post fire or cast commands on a shared static channel.
 */
using UnityEngine;

public class Guide
{
	public static CommandChannel channel = new CommandChannel();
	
	public static void GuideStart()
	{
		Camera.main.depth=3;
	}
	
	public static void GuideEnd()
	{
		Camera.main.depth=-1;
	}

	public static void GuideWeapon()
	{
		GuideStart();
	}
	
	public static void GuideFuncShoot0()
	{
		channel.PostCommand("fireSprite", 0);
		channel.PostCommand("fireSpriteEnd");
		GuideEnd();
	}
	
	public static void GuideFuncShoot1()
	{
		channel.PostCommand("fireSprite", 1);
		channel.PostCommand("fireSpriteEnd");
		GuideEnd();
	}
	
	public static void GuideSkill()
	{
		GuideStart();
	}
	
	public static void GuideFuncSkill0()
	{
		// Unlike GuideFuncSkill1, this step leaves the camera depth raised.
		channel.PostCommand("castSkill", 2);
	}
	
	public static void GuideFuncSkill1()
	{
		channel.PostCommand("castSkill", 3);
		GuideEnd();
	}
}
