/*
 * Sync rebuilds Matches from two parallel arrays, and start needs at least as many entries as
 * members. It keeps each original index as MatchId, sorts by StartAt ascending and increments
 * Version.
 */
using System;
using System.Collections.Generic;

public class TDCMatchesData
{
	public List<TDCMatchData> Matches;

	public int Version
	{
		get;
		private set;
	}

	public void Sync(int[] members, long[] start)
	{
		Matches = new List<TDCMatchData>();
		for(int i = 0; i < members.Length; i++)
		{
			Matches.Add(new TDCMatchData {
				JoinedMembers = members[i],
				StartAt = start[i],
				MatchId = i
			});
		}
		Matches.Sort((TDCMatchData x, TDCMatchData y) => {
			return x.StartAt.CompareTo(y.StartAt);
		});
		Version++;
	}
}
