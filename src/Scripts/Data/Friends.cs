/*
 * Keeps friend entries in an untyped ArrayList and finds them by a linear scan on playerID.
 * GetFriends hands out the live list, so any change a caller makes to it alters this collection.
 */
using System;
using System.Collections;

public class Friends {

    private ArrayList friends;

    public Friends() {
        friends = new ArrayList();
    }

    public ArrayList GetFriends() {
        return friends;
    }

    /// <summary>
    /// Nothing stops duplicates: the same playerID can be added more than once.
    /// </summary>
    public void AddFriend(FriendDesc friend) {
        if (friends != null) {
            friends.Add(friend);
        }
    }

    /// <summary>
    /// Returns the first entry whose playerID matches, or null when none does.
    /// </summary>
    public FriendDesc GetFriend(string PlayerID) {
        if (friends != null) {
            for (int i = 0; i < friends.Count; i++) {
                if (((FriendDesc)friends[i]).playerID == PlayerID) {
                    return (FriendDesc)friends[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// An out-of-range index returns null rather than throwing.
    /// </summary>
    public FriendDesc GetFriend(int index) {
        if (index >= 0 && index < friends.Count) {
            return (FriendDesc)friends[index];
        }
        return null;
    }

    public bool IsFriend(string playerID) {
        try {
            if (friends != null) {
                for (int i = 0; i < friends.Count; i++) {
                    if (((FriendDesc)friends[i]).playerID == playerID) {
                        return true;
                    }
                }
            }
        } catch (UnityEngine.UnityException) {

        }
        return false;
    }

    /// <summary>
    /// Removes only the first entry that matches, even if the same playerID was added more than
    /// once. FriendDesc does not override Equals, so Remove drops that exact object.
    /// </summary>
    public bool RemoveFriend(string PlayerID) {
        try {
            if (friends != null) {
                for (int i = 0; i < friends.Count; i++) {
                    if (((FriendDesc)friends[i]).playerID == PlayerID) {
                        friends.Remove((FriendDesc)friends[i]);
                        return true;
                    }
                }
            }
        } catch (UnityEngine.UnityException) {
        }
        return false;
    }

    public void ClearFriends() {
        if (friends != null) {
            friends.Clear();
        }
    }

    public int GetNumOfFriends() {
        if (friends != null) {
            return friends.Count;
        }

        return 0;
    }
}
