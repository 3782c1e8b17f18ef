// Replaces Prime31's iOS bindings with plain stand-ins for Game Center and the device's music player;
// they print what the device would show. GameManager and MainMenuGUIController call them without a using.
using System;
using System.Collections.Generic;

namespace Prime31 { }

public class GameCenterBinding {
	public static bool authenticated;
	// Each leaderboard keeps its best score.
	public static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

	/// <summary>
	/// Always true here, while the real binding checks whether the device supports Game Center.
	/// </summary>
	public static bool isGameCenterAvailable() { return true; }
	public static bool isPlayerAuthenticated() { return authenticated; }

	/// <summary>
	/// Signs in at once, with no prompt and no way to fail, where the real sign-in can be refused.
	/// </summary>
	public static void authenticateLocalPlayer() {
		authenticated = true;
		Console.WriteLine("[Game Center] local player signed in");
	}

	public static void reportScore(long score, string leaderboardId) {
		long best;
		if (!boards.TryGetValue(leaderboardId, out best) || score > best) boards[leaderboardId] = score;
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope) {
		Console.WriteLine("[Game Center] leaderboards, " + timeScope);
		foreach (KeyValuePair<string, long> board in boards) Console.WriteLine("  " + board.Key + ": " + board.Value);
	}

	/// <summary>
	/// The argument is ignored and the list is always empty.
	/// </summary>
	public static void retrieveFriends(bool loadProfileImages) { Console.WriteLine("[Game Center] friends: none"); }
}

public class MediaPlayerTrack {
	public string title;
}

// The queue is the device's: the host fills it.
public class MediaPlayerBinding {
	public static readonly List<string> queue = new List<string>();
	public static int index;
	public static bool playing;
	public static MusicRepeatMode repeatMode;
	public static MusicShuffleMode shuffleMode;

	public static bool isPlaying() { return playing; }
	public static void play() { playing = true; Console.WriteLine("[Music] play"); }
	public static void pause() { playing = false; Console.WriteLine("[Music] pause"); }

	public static void showMediaPicker() { Console.WriteLine("[Music] picker: " + string.Join(" | ", queue)); }

	public static MediaPlayerTrack getCurrentTrack() {
		return queue.Count == 0 ? null : new MediaPlayerTrack { title = queue[index] };
	}

	public static void skipToNextItem() { Skip(1); }
	public static void skipToPreviousItem() { Skip(-1); }

	static void Skip(int step) {
		if (queue.Count == 0) return;
		index = (index + step + queue.Count) % queue.Count;
		Console.WriteLine("[Music] now playing " + queue[index]);
	}

	public static void setRepeatAndShuffle(MusicRepeatMode repeatMode, MusicShuffleMode shuffleMode) {
		MediaPlayerBinding.repeatMode = repeatMode;
		MediaPlayerBinding.shuffleMode = shuffleMode;
	}
}
