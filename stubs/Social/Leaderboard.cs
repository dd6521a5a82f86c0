// Stand-in for the game's online score server: keeps the posted scores in memory for this run (no network) and answers at once.
using System;
using System.Collections.Generic;

public class LeaderboardScore
{
	public string name;
	public int rank;
	public int score;
}

public static class Leaderboard
{
	// Best first; an equal score ranks below the ones posted before it.
	private static List<LeaderboardScore> s_Scores = new List<LeaderboardScore>();

	// Answers the whole current table, ranked.
	public static void PostScore(string name, int score, Action<LeaderboardScore[]> onSuccess, Action<string> onError)
	{
		int index = 0;
		while (index < s_Scores.Count && s_Scores[index].score >= score)
		{
			index++;
		}
		LeaderboardScore entry = new LeaderboardScore();
		entry.name = name;
		entry.score = score;
		s_Scores.Insert(index, entry);
		onSuccess(Table(s_Scores.Count));
	}

	// Answers the best ten held (or fewer), ranked.
	public static void TopTen(Action<LeaderboardScore[]> onSuccess, Action<string> onError)
	{
		onSuccess(Table(10));
	}

	// Fresh copies, as a server's answer would be.
	private static LeaderboardScore[] Table(int count)
	{
		LeaderboardScore[] table = new LeaderboardScore[Math.Min(count, s_Scores.Count)];
		for (int i = 0; i < table.Length; i++)
		{
			table[i] = new LeaderboardScore();
			table[i].name = s_Scores[i].name;
			table[i].rank = i + 1;
			table[i].score = s_Scores[i].score;
		}
		return table;
	}
}
