/*
 * Serialized analytics state: one list of strings named Unique.
 */
using System.Collections.Generic;

public class AnalyticsManagerSaveData
{
	public List<string> Unique;
}
