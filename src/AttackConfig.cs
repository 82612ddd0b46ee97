/*
 * Per-user attack setup that can be serialized; Setup turns its parallel force lists into a
 * lookup.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LocalAttackInfo {
	public string UserId;
	public List<int> ForcesId;
	public List<AttackForceInfo> ForcesInfo;
	public Dictionary<int,AttackForceInfo> ForcesData;

	/// <summary>
	/// Rebuilds ForcesData by position, ForcesId[i] to ForcesInfo[i]. Null lists or unequal counts
	/// leave it empty, and a repeated id makes Dictionary.Add throw.
	/// </summary>
	public void Setup () {
		ForcesData = new Dictionary<int, AttackForceInfo>();
		if (ForcesId != null && ForcesInfo != null
			&& ForcesId.Count == ForcesInfo.Count) {
			for ( int i = 0; i < ForcesId.Count; i++ ) {
				ForcesData.Add( ForcesId[i], ForcesInfo[i]);
			}
		}
	}
}

[System.Serializable]
public class AttackForceInfo {
	public int HeroId;
	public int TaticsId;
	public int SoldierId;
	public int DeployNum;
}
