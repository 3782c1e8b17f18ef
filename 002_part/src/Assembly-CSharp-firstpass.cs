/*
 * Declares four int-backed enums for challenge states, leaderboard time scopes, and music repeat
 * and shuffle modes.
 */
using UnityEngine;
using Prime31;

public enum GameCenterChallengeState : int {
	Invalid = 0,
	Pending = 1,
	Completed = 2,
	Declined = 3,
}

public enum GameCenterLeaderboardTimeScope : int {
	Today = 0,
	Week = 1,
	AllTime = 2,
}

public enum MusicRepeatMode : int {
	/// <summary>
	/// Zero means Default, which is distinct from None.
	/// </summary>
	Default = 0,
	None = 1,
	One =2,
	All =3,
}

public enum MusicShuffleMode : int {
	Default = 0,
	Off =1,
	Songs =2,
	Albums =3,
}
