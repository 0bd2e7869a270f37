/*
 * Serialized state tied to an event id, with a timestamp and counter.
 */
using System;

public class BugManagerSaveData
{
	public string EventId;
	public DateTime Bug;
	public int BugsActivated;
}
