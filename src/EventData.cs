using System;

/// <summary>
/// Plain serializable row of the event (task) table: the dialogue groups and guides shown when a
/// task is accepted, received, played and ended. Not Role.EventData (a battle event payload).
/// </summary>
[Serializable]
public class EventData
{
	public int id;
	public int accetpPlace;
	public int acceptDrama;
	public int acceptGuide;
	public int receivedDrama;
	public int receivedGuide;
	public int chapterDrama;
	public int chapterGuide;
	public int sceneDrama;
	public int bossDrama;
	public int winDrama;
	public string battlefieldDrama;
	public int endType;
	public string endData;
	public int endDrama;
	public int endGuide;
}
