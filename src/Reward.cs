/*
 * Holds one reward as a type plus an integer amount, serializable so Unity can store it.
 */
using UnityEngine;
using System;

[Serializable]
public class Reward : System.Object {

	public RewardType type;
	public int value;

	public Reward() {

	}

	public Reward(RewardType type, int value) {
		this.type = type;
		this.value = value;
	}

}
