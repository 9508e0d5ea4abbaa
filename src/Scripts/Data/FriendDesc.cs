/*
 * Holds one friend entry as plain public fields, with no validation or behaviour.
 */
using System;
using UnityEngine;

public class FriendDesc {

    public string playerID;
    public string userName;
    public int level;
    public int arenaPoint;
    public string loginTime;    // DateTime, string
    public FriendStatus status;
    public int maskLevel;
    public SkillMaskType maskSkill;
    public bool canSendPresent;
    public Equipment_SubType equipmentSubType;

    public FriendDesc() {

    }
}
