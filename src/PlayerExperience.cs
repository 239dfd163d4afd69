/*
 * Converts a total experience into progress toward the next level, using the thresholds held in
 * types.
 */
using System;
using UnityEngine;

public class ExperienceType {
	public int experience;
}

public class PlayerExperience : MonoBehaviour {
	[NonSerialized] public ExperienceType[] types;

	public static PlayerExperience instance;

	void Awake() {
		instance = this;
	}

	// share of the way from the current level's threshold to the next one
	public static float GetProgress(int experience) {
		ExperienceType[] types = instance.types;
		if(types == null || types.Length == 0) {
			return 0;
		}

		// types[i].experience is the threshold of level i+1. With thresholds 0, 100, 300 and
		// experience 150, level becomes 2, start is 100 and end is 300, so the result is 0.25; at
		// 300 or more it returns 1.
		int level = 1;
		while(level < types.Length && experience >= types[level].experience) {
			level++;
		}

		if(level >= types.Length) {
			return 1;
		}

		float start = types[level - 1].experience;
		float end = types[level].experience;
		if(end <= start) {
			return 1;
		}

		return Mathf.Clamp01((experience - start) / (end - start));
	}
}
