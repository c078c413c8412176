/*
 * Serializable row tying an integration value to a reward within an activity.
 */
using System;

[Serializable]
public class IntegrationData
{
	public int id;
	public int integration;
	public string reward;
	public int activityid;
}
