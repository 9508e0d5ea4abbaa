/*
 * Holds the state of one skill effect in play. init fills in the skill behaviour, caster, target,
 * equipment type, strength and level, sets the remaining turn count and gives it a new, empty
 * parameter list. DecrementTurn and IncrementTurn then step the turn counter, and GetTurnCounter
 * reads it back.
 */
using UnityEngine;
using System.Collections;

public class ActiveSkillBehaviour
{
	public UnityEngine.GameObject visualEffect;
	public int turnCounter;
	public SkillBehaviour skillBehaviour;
	public string skillEquipmentType;
	public int skillLevel =1;
	public System.Collections.ArrayList parameters;
	public UnityEngine.GameObject caster;
	public UnityEngine.GameObject target;
	public EquipmentType equipmentType;
	public string strength;
	public ActiveSkillBehaviour(){
		skillEquipmentType = string.Empty;
	}
	public void init(string skillEquipmentType,SkillBehaviour behaviour , int nofTurns , int skillLevel , UnityEngine.GameObject caster , UnityEngine.GameObject target , EquipmentType equipmentType ,string Strength){
		turnCounter = nofTurns;
		skillBehaviour = behaviour;
		this.skillLevel = skillLevel;
		this.skillEquipmentType = skillEquipmentType;
		this.caster = caster;
		this.target = target;
		this.equipmentType = equipmentType;
		strength = Strength;
		parameters = new System.Collections.ArrayList();
	}
	
	public UnityEngine.GameObject GetCaster(){
		return caster;
	}
	/// <summary>
	/// Clamps at zero, so calling this on a counter of 0 leaves it at 0 instead of going negative.
	/// </summary>
	public void DecrementTurn(){
		turnCounter--;
		if (turnCounter<0) {
						turnCounter = 0;
				}
	}
	public void IncrementTurn(){
		turnCounter++;
	}
	public int GetTurnCounter(){
		return turnCounter;
	}
}
